/*
 * Opt-in JSON contract describing the notifier itself by name, version and url.
 */
using Newtonsoft.Json;

namespace Bugsnag.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    internal interface INotifier
    {
        [JsonProperty("name")]
        string Name { get; }

        [JsonProperty("version")]
        string Version { get; }

        [JsonProperty("url")]
        string Url { get; }
    }
}
