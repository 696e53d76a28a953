/*
 * Treats strings as equal when the first contains the second as a case-sensitive substring, such
 * as a full path and its file name.
 */
using System.Collections.Generic;

namespace Bobcat.Shared.Validation
{
    class FilePathNameComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return x.Contains(y);
        }

        public int GetHashCode(string str)
        {
            return str != null ? str.GetHashCode() : 0;
        }
    }
}
