using System;
using System.IO;

namespace Bobcat.Shared.Helpers
{
    internal static class TempHelper
    {
        /// <summary>
        /// Hands the path to use and deletes the file afterwards, whether use succeeded or not.
        /// </summary>
        public static T UseFile<T>(string filePath, Func<string, T> use)
        {
            try
            {
                return use(filePath);
            }
            finally
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }
    }
}
