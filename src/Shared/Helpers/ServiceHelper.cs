/*
 * Builds a service name from a product name by appending UpdaterSvc and removing spaces and
 * slashes, so "My App" becomes "MyAppUpdaterSvc".
 */
using System.Linq;

namespace Bobcat.Shared.Helpers
{
    internal class ServiceHelper
    {
        private static readonly string[] _invalidCharacters = new[]
        {
            " ", "/", "\\"
        };

        /// <summary>
        /// Null or whitespace-only input gives an empty string.
        /// </summary>
        public static string Sanitize(string input) => string.IsNullOrWhiteSpace(input) ? string.Empty : _invalidCharacters.Aggregate(input, (str, invalid) => str.Replace(invalid, string.Empty));

        public static string GetName(string product) => string.Format("{0}UpdaterSvc", product);

        public static string GetSanitizedName(string product) => Sanitize(GetName(product));
    }
}
