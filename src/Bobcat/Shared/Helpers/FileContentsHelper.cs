/*
 * Strips a leading UTF-32, UTF-16 or UTF-8 byte order mark from bytes or from a string's UTF-8
 * encoding, and decodes the remaining bytes as UTF-8.
 */
using System;
using System.Linq;
using System.Text;

namespace Bobcat.Shared.Helpers {
    internal static class FileContentsHelper {
        public static string RemoveByteOrderMarkerIfPresent(string content) {
            // Null or empty text becomes an empty string without encoding.
            return string.IsNullOrEmpty(content) ?
                string.Empty :
                RemoveByteOrderMarkerIfPresent(Encoding.UTF8.GetBytes(content));
        }

        public static string RemoveByteOrderMarkerIfPresent(byte[] content) {
            var newContent = new byte[0];

            if (content != null) {
                // True when src starts with every byte of bom; inputs shorter than the mark never
                // match.
                var matchBoms = new Func<byte[], byte[], bool>((bom, src) => {
                    if (src.Length < bom.Length) {
                        return false;
                    }

                    return !bom.Where((chr, index) => src[index] != chr).Any();
                });

                var UTF32_BE = new byte[] { 0x0, 0x0, 0xFE, 0xFF };
                var UTF32_LE = new byte[] { 0xFF, 0xFE, 0x0, 0x0 };
                var UTF16_BE = new byte[] { 0xFE, 0xFF };
                var UTF16_LE = new byte[] { 0xFF, 0xFE };
                var UTF8 = new byte[] { 0xEF, 0xBB, 0xBF };

                // UTF-32 LE is tested before UTF-16 LE because FF FE is a prefix of FF FE 00 00;
                // in the other order a UTF-32 LE mark would lose only two bytes.
                if (matchBoms(UTF32_BE, content)) {
                    newContent = new byte[content.Length - UTF32_BE.Length];
                } else if (matchBoms(UTF32_LE, content)) {
                    newContent = new byte[content.Length - UTF32_LE.Length];
                } else if (matchBoms(UTF16_BE, content)) {
                    newContent = new byte[content.Length - UTF16_BE.Length];
                } else if (matchBoms(UTF16_LE, content)) {
                    newContent = new byte[content.Length - UTF16_LE.Length];
                } else if (matchBoms(UTF8, content)) {
                    newContent = new byte[content.Length - UTF8.Length];
                } else {
                    newContent = content;
                }
            }

            // Only the size of newContent is set above; the copy fills it from the end of content.
            // For example, 10 bytes starting EF BB BF give a 7-byte array copied from offset 3.
            // With no mark, source and target are the same array at offset 0. A null or mark-only
            // input leaves nothing to copy and decodes to an empty string.
            if (newContent.Length > 0) {
                Buffer.BlockCopy(content, content.Length - newContent.Length, newContent, 0, newContent.Length);
            }

            return Encoding.UTF8.GetString(newContent);
        }
    }
}
