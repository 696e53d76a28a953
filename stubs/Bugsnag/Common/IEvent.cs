// Stand-in for the Bugsnag notifier library's event interface, which the registry doesn't serve.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Bugsnag.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    internal interface IEvent
    {
        [JsonProperty("payloadVersion")]
        string PayloadVersion { get; }

        [JsonProperty("exceptions")]
        IEnumerable<IError> Exceptions { get; }

        [JsonProperty("app")]
        IApp App { get; }

        [JsonProperty("device")]
        IDevice Device { get; }
    }
}
