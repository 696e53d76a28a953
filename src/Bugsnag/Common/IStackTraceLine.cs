/*
 * Opt-in JSON contract for one stack frame: file, line, method and whether the frame is in the
 * project.
 */
using Newtonsoft.Json;

namespace Bugsnag.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    internal interface IStackTraceLine
    {
        [JsonProperty("file")]
        string File { get; }

        [JsonProperty("lineNumber")]
        int LineNumber { get; }

        /// <summary>
        /// Nullable, so a frame may carry no column number.
        /// </summary>
        [JsonProperty("columnNumber")]
        int? ColumnNumber { get; }

        [JsonProperty("method")]
        string Method { get; }

        [JsonProperty("inProject")]
        bool InProject { get; }
    }
}
