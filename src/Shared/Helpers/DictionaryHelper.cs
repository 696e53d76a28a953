using System;
using System.Collections.Generic;
using System.Linq;

namespace Bobcat.Shared.Helpers
{
    internal static class DictionaryHelper
    {
        /// <summary>
        /// Joins the strings that getStrings produces from the Dictionary, separated by spaces.
        /// </summary>
        /// <param name="dictionary">Dictionary to be formatted</param>
        /// <param name="getStrings">Produces the strings for the Dictionary</param>
        /// <returns>The space-separated strings representative of the Dictionary</returns>
        public static string Flatten(this IDictionary<string, string> dictionary, Func<IDictionary<string, string>, IEnumerable<string>> getStrings)
        {
            // The caller decides how each entry is rendered; this only joins the results with
            // single spaces.
            return string.Join(" ", getStrings(dictionary));
        }
    }
}
