/*
 * Joins whatever strings the caller's selector derives from a dictionary with single spaces; an
 * empty selection gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bobcat.Shared.Helpers {
    internal static class DictionaryHelper {
        public static string Flatten(this IDictionary<string, string> dictionary, Func<IDictionary<string, string>, IEnumerable<string>> getStrings) {
            return string.Join(" ", getStrings.Invoke(dictionary));
        }
    }
}
