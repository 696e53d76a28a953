/*
 * Lists the files directly inside a directory whose extension is one of four image types, ignoring
 * case, and returns them as an array.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace Bobcat.Installer
{
  public static class ImageHelper
  {
    public static IEnumerable<string> GetImageFilePaths(string dir)
    {
      return Directory.EnumerateFiles(dir, "*")
                      .Where(_FileExtensionsMatch)
                      .ToArray();
    }

    static bool _FileExtensionsMatch(string filePath)
    {
      // Lowercasing lets "photo.PNG" match ".png".
      var fileExt = Path.GetExtension(filePath).ToLowerInvariant();
      return _ImageFileExtensions.Contains(fileExt);
    }

    static IEnumerable<string> _ImageFileExtensions = new[] { ".jpg", ".jpeg", ".gif", ".png" };
  }
}
