/*
 * Opt-in JSON contract for one error, serialized as errorClass, message and stacktrace.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Bugsnag.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    internal interface IError
    {
        [JsonProperty("errorClass")]
        string ErrorClass { get; }

        [JsonProperty("message")]
        string Message { get; }

        /// <summary>
        /// Only this property has a setter, so the stacktrace can be replaced after the error is
        /// built.
        /// </summary>
        [JsonProperty("stacktrace")]
        IEnumerable<IStackTraceLine> Stacktrace { get; set; }
    }
}
