/*
 * Holds the four install settings (releases source location, company, product and app name) and
 * rejects any that is null or whitespace. Both ways of building one, the constructor and Json.NET
 * deserialization, pass through _Validate, which throws and lists every failing field. JSON
 * reading and writing go through JsonHelper. The ConfigExtensions methods copy a config with one
 * value replaced by calling the constructor again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Validation;
using Newtonsoft.Json;
using JsonObjectAttribute = Newtonsoft.Json.JsonObjectAttribute;

namespace Bobcat.Shared.Models
{
    /// <summary>
    /// Only members marked JsonProperty are serialized.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    internal class Config
    {
        #region Constructors

        /// <summary>
        /// When Json.NET builds a Config, it passes JSON values to these parameters by matching
        /// names, so "appName" reaches appName; _OnDeserialized then validates a second time.
        /// </summary>
        [JsonConstructor]
        public Config(string releasesFileSourceLocation,
                      string company,
                      string product,
                      string appName)
        {
            // Validation runs before any property is set, so an invalid Config is never built
            // through this constructor.
            _Validate(company, product, appName, releasesFileSourceLocation);

            ReleasesFileSourceLocation = releasesFileSourceLocation;
            Company = company;
            Product = product;
            AppName = appName;
        } 
        #endregion

        #region Properties

        /// <summary>
        /// The JsonProperty name is the JSON key, so the file keeps "releasesFileSourceLocation"
        /// even if the C# property is renamed.
        /// </summary>
        [JsonProperty("releasesFileSourceLocation")]
        public string ReleasesFileSourceLocation { get; private set; }
        
        [JsonProperty("product")]
        public string Product { get; private set; }

        [JsonProperty("company")]
        public string Company { get; private set; }
        
        [JsonProperty("appName")]
        public string AppName { get; private set; }
        #endregion

        /// <summary>
        /// Validates again after Json.NET fills the properties, so deserialized data meets the same
        /// rules.
        /// </summary>
        [OnDeserialized]
        private void _OnDeserialized(StreamingContext context)
        {
            // This reads the properties as they stand after Json.NET finishes, so it catches
            // anything set outside the constructor.
            _Validate(Company, Product, AppName, ReleasesFileSourceLocation);
        }

        #region Funcs

        /// <summary>
        /// The parameter order differs from the constructor's (company comes first here), so both
        /// callers must pass the arguments in this order.
        /// </summary>
        private static void _Validate(string company, string product, string appName, string releasesFileSourceLocation)
        {
            // The keys are the parameter names, so a failure message names the offending field.
            _ValidateRequiredFields(
                new Dictionary<string, string>
                {
                    { nameof(releasesFileSourceLocation), releasesFileSourceLocation },
                    { nameof(company), company },
                    { nameof(product), product },
                    { nameof(appName), appName }
                });
        }

        /// <summary>
        /// Example: company "" and product "  " give two failures, and both appear in the one
        /// thrown error.
        /// </summary>
        private static void _ValidateRequiredFields(IDictionary<string, string> fields)
        {
            // ThrowFailures lists every blank field at once, not just the first.
            fields
                .Select(kvp => Validations.NotNullOrWhitespace(kvp.Key, kvp.Value))
                .ThrowFailures();
        } 

        #endregion


        /// <summary>
        /// The result has passed validation, or an error is thrown for the blank fields.
        /// </summary>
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

        /// <summary>
        /// It returns the Config that JsonHelper.Write gives back, so a call can be chained, as in
        /// config.WithProduct("X").WriteToJsonFile(path).
        /// </summary>
        public Config WriteToJsonFile(string filePath)
        {
            return JsonHelper.Write(filePath, this);
        }
    }
    
    /// <summary>
    /// Each method keeps the other three values unchanged, and passing a blank value throws from
    /// the constructor instead of returning a config.
    /// </summary>
    internal static class ConfigExtensions
    {
        #region Funcs

        /// <summary>
        /// Builds a new instance, so changed values are validated again. The original is left
        /// unchanged.
        /// </summary>
        public static Config WithAppName(this Config config, string appName)
        {
            return new Config(
                config.ReleasesFileSourceLocation,
                config.Company,
                config.Product,
                appName);
        }

        public static Config WithCompany(this Config config, string company)
        {
            return new Config(
                config.ReleasesFileSourceLocation,
                company,
                config.Product,
                config.AppName);
        }

        public static Config WithProduct(this Config config, string product)
        {
            return new Config(
                config.ReleasesFileSourceLocation,
                config.Company,
                product,
                config.AppName);
        }

        public static Config WithReleasesFileSourceLocation(this Config config, string releasesFileSourceLocation)
        {
            return new Config(
                releasesFileSourceLocation,
                config.Company,
                config.Product,
                config.AppName);
        }
        
        #endregion
    }
}
