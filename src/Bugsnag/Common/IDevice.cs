/*
 * Opt-in JSON contract for device details, serializing only the OS version and host name.
 */
using Newtonsoft.Json;

namespace Bugsnag.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    internal interface IDevice
    {
        [JsonProperty("osVersion")]
        string OsVersion { get; }

        [JsonProperty("hostname")]
        string Hostname { get; }
    }
}
