/*
 * Opt-in JSON contract for the app section of a report, serializing only version and releaseStage.
 */
using Newtonsoft.Json;

namespace Bugsnag.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    internal interface IApp
    {
        [JsonProperty("version")]
        string Version { get; }

        [JsonProperty("releaseStage")]
        string ReleaseStage { get; }
    }
}
