/*
 * Opt-in JSON contract for a thread with its own stacktrace; Id is typed object, so any
 * serializable id fits.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Bugsnag.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    internal interface IThread
    {
        [JsonProperty("id")]
        object Id { get; }

        [JsonProperty("name")]
        string Name { get; }

        [JsonProperty("stacktrace")]
        IEnumerable<IStackTraceLine> Stacktrace { get; }
    }
}
