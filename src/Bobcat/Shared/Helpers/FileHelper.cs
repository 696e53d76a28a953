/*
 * Copies each source path (key) to its target path (value), overwriting existing targets; the
 * first failing copy throws and stops the rest.
 */
using System.Collections.Generic;
using System.IO;

namespace Bobcat.Shared.Helpers {
    internal static class FileHelper {
        public static void CopyMappedFilePaths(IDictionary<string, string> mappedFilePaths) {
            foreach(var kvp in mappedFilePaths) {
                File.Copy(kvp.Key, kvp.Value, true);
            }
        }
    }
}
