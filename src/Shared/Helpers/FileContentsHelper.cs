/*
 * Turns text or raw bytes into a UTF-8 string with one leading byte order mark removed. The string
 * overload first encodes its input to UTF-8, so a leading U+FEFF character becomes the three-byte
 * UTF-8 mark, and then hands off to the byte overload, which does all the work. The byte overload
 * picks the first mark that matches, allocates an array shorter by that mark's length, and copies
 * the remaining bytes into it.
 */
using System;
using System.Linq;
using System.Text;

namespace Bobcat.Shared.Helpers
{
    internal static class FileContentsHelper
    {
        public static string RemoveByteOrderMarkerIfPresent(string content)
        {
            if (String.IsNullOrEmpty(content))
            {
                return String.Empty;
            }

            return RemoveByteOrderMarkerIfPresent(Encoding.UTF8.GetBytes(content));
        }

        public static string RemoveByteOrderMarkerIfPresent(byte[] content)
        {
            var newContent = new byte[] {};
            if (content != null)
            {
                // True when src starts with every byte of bom. Input shorter than the mark never
                // matches, which also keeps the indexed comparison inside src.
                var isBom = (Func<byte[], byte[], bool>)((bom, src) =>
                {
                    if (src.Length < bom.Length)
                    {
                        return false;
                    }

                    var bomIncorrect = bom.Where((chr, index) => src[index] != chr);
                    return !bomIncorrect.Any();
                });

                var utf32BigEndianBOM = new byte[] {0x00, 0x00, 0xfe, 0xff};
                var utf32LittleEndianBOM = new byte[] {0xff, 0xfe, 0x00, 0x00};
                var utf16BigEndianBOM = new byte[] {0xfe, 0xff};
                var utf16LittleEndianBOM = new byte[] {0xff, 0xfe}; 
                var utf8BOM = new byte[] {0xef, 0xbb, 0xbf};

                if (isBom(utf32BigEndianBOM, content))
                {
                    newContent = new byte[content.Length - utf32BigEndianBOM.Length];
                }
                else if (isBom(utf32LittleEndianBOM, content))
                {
                    newContent = new byte[content.Length - utf32LittleEndianBOM.Length];
                }
                else if (isBom(utf16BigEndianBOM, content))
                {
                    newContent = new byte[content.Length - utf16BigEndianBOM.Length];
                }
                //Need to check 32-bit *before* 16-bit as 32-bit BOM begins with 16-bit BOM  
                else if (isBom(utf16LittleEndianBOM, content))
                {
                    newContent = new byte[content.Length - utf16LittleEndianBOM.Length];
                }
                else if (isBom(utf8BOM, content))
                {
                    newContent = new byte[content.Length - utf8BOM.Length];
                }
                else
                {
                    newContent = content;
                }
            }

            // The copy starts at the mark's length. For EF BB BF 41, newContent has length 1 and
            // receives the byte at offset 3, giving "A". With no mark, newContent is content
            // itself and the copy moves nothing. Null input, or input that is only a mark, leaves
            // a zero-length array and an empty result.
            if (newContent.Length > 0)
            {
                Buffer.BlockCopy(content, content.Length - newContent.Length, newContent, 0, newContent.Length);
            }
            return Encoding.UTF8.GetString(newContent);
        }
    }
}
