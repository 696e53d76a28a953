/*
 * Holds four required settings (releases file source location, company, product and app name) and
 * converts them to and from JSON through JsonHelper. Each value must be non-null and
 * non-whitespace. The check runs in the constructor and again after Json.NET deserialization, so a
 * bad value throws ValidationException either way. The shown code sets properties only in the
 * constructor, and ConfigExtensions builds changed copies instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using Bobcat.Shared.Helpers;
using static Bobcat.Shared.Validation.Validations;
using static Bobcat.Shared.Validation.ValidationExtensions;

namespace Bobcat.Shared.Models
{
    /// <summary>
    /// Opt-in serialization means only members marked with JsonProperty are read or written.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Config
    {
        /// <summary>
        /// Json.NET builds instances through this constructor, so deserialized input passes the
        /// same validation as direct construction.
        /// </summary>
        [JsonConstructor]
        public Config(
            string releasesFileSourceLocation,
            string company,
            string product,
            string appName)
        {
            _Validate(company, product, appName, releasesFileSourceLocation);

            ReleasesFileSourceLocation = releasesFileSourceLocation;
            Company = company;
            Product = product;
            AppName = appName;
        }

        public static Config FromJson(string json)
        {
            return JsonHelper.Deserialize<Config>(json);
        }

        public static Config FromJsonFile(string filePath)
        {
            return JsonHelper.Read<Config>(filePath);
        }

        public string ToJson()
        {
            return JsonHelper.Serialize(this);
        }

        public Config WriteToJsonFile(string filePath)
        {
            return JsonHelper.Write(filePath, this);
        }

        [JsonProperty("releasesFileSourceLocation")]
        public string ReleasesFileSourceLocation { get; private set; }

        [JsonProperty("product")]
        public string Product { get; private set; }

        [JsonProperty("company")]
        public string Company { get; private set; }

        [JsonProperty("appName")]
        public string AppName { get; private set; }

        /// <summary>
        /// Runs after Json.NET has populated the object and re-checks the final property values.
        /// </summary>
        [OnDeserialized]
        void _OnDeserialized(StreamingContext context)
        {
            _Validate(Company, Product, AppName, ReleasesFileSourceLocation);
        }

        /// <summary>
        /// Keys each value by its JSON name so that a failure message names the field as it appears
        /// in the file.
        /// </summary>
        static void _Validate(string company, string product, string appName, string releasesFileSourceLocation)
        {
            _ValidateRequiredFields(new Dictionary<string, string> {
                { "releasesFileSourceLocation", releasesFileSourceLocation },
                { "company", company },
                { "product", product },
                { "appName", appName }
            });
        }

        /// <summary>
        /// Builds one NotNullOrWhitespace rule per field, and ThrowFailures reports every blank
        /// field in one exception; an empty company and a null appName both appear in the same
        /// message.
        /// </summary>
        static void _ValidateRequiredFields(IDictionary<string, string> fields)
        {
            fields.Select(kvp => NotNullOrWhitespace(kvp.Key, kvp.Value)).ThrowFailures();
        }
    }
}
