/*
 * Computes SHA-1 digests as 40-character lowercase hex strings, either from an open stream or from
 * a file path that is opened for reading and closed afterwards.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Bobcat.Shared
{
    internal static class Encryption
    {
        /// <summary>
        /// Lowercase hex, as sha1sum prints it.
        /// </summary>
        public static string CalculateSHA1(Stream stream)
        {
            using (var sha1 = SHA1.Create())
            {
                // BitConverter gives dash-separated uppercase pairs such as "AB-01"; removing the
                // dashes and lowercasing turns that into "ab01".
                return BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        public static string CalculateSHA1(string filePath)
        {
            using (var file = File.OpenRead(filePath))
            {
                return CalculateSHA1(file);
            }
        }
    }
}
