/*
 * Copies each source path (key) to its destination path (value), overwriting any file already at
 * the destination.
 */
using System.Collections.Generic;
using System.IO;

namespace Bobcat.Shared.Helpers
{
    internal static class FileHelper
    {
        public static void CopyMappedFilePaths(IDictionary<string, string> mappedFilePaths)
        {
            foreach (var item in mappedFilePaths)
            {
                File.Copy(item.Key, item.Value, true);
            }
        }
    }
}
