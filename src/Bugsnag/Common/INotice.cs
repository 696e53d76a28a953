/*
 * Top-level opt-in JSON payload, holding the API key, the notifier description and a sequence of
 * events.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Bugsnag.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    internal interface INotice
    {
        [JsonProperty("apiKey")]
        string ApiKey { get; }

        [JsonProperty("notifier")]
        INotifier Notifier { get; }

        [JsonProperty("events")]
        IEnumerable<IEvent> Events { get; }
    }
}
