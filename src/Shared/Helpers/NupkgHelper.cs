/*
 * Unpacks a NuGet package into a directory, writing every file under the package's lib folders and
 * then every content file. Each file goes to its effective path below the destination. That path
 * is first checked to stay inside the destination, and any file already there is deleted and
 * written again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NuGet;

namespace Bobcat.Shared.Helpers
{
    internal static class NupkgHelper
    {
        public static void Extract(string sourceFilePath, string destinationDirPath)
        {
            var zipPackage = new ZipPackage(sourceFilePath);
            // Lib files are sorted by package path before the content files are appended. So when
            // two entries share an effective path, the one written last wins: a later lib entry
            // replaces an earlier one, and a content file replaces both.
            var packageFiles = zipPackage.GetLibFiles().Where(_PathIsInFrameworkProfile).OrderBy(pF => pF.Path).Concat(zipPackage.GetContentFiles());
            Copy(packageFiles.ToArray(), destinationDirPath);
        }

        public static void Copy(IEnumerable<IPackageFile> packageFiles, string destinationDirPath)
        {
            foreach (var packageFile in packageFiles)
            {
                Copy(packageFile, destinationDirPath);
            }
        }

        public static void Copy(IPackageFile packageFile, string destinationDirPath)
        {
            var destinationFilePath = _GetFilePathInsideDir(destinationDirPath, packageFile.EffectivePath);
            var destinationFileInfo = new FileInfo(destinationFilePath);

            //Handle case where installer was partially completed before. Rather than aborting the new install, overwrite the existing file.
            if (destinationFileInfo.Exists)
            {
                destinationFileInfo.Delete();
            }

            _EnsureDirectoryExists(destinationFilePath); //Ensure subdirectories are already present, so the file may be created
            using (var packageFileStream = packageFile.GetStream())
            {
                // CreateNew fails if the file exists, which is why the earlier delete is needed.
                using (var destinationFileStream = destinationFileInfo.Open(FileMode.CreateNew, FileAccess.Write))
                {
                    packageFileStream.CopyTo(destinationFileStream);
                }
            }
        }

        private static string _GetFilePathInsideDir(string dirPath, string relativeFilePath)
        {
            // An empty destination means the current directory. The prefix gains a trailing
            // separator so that a sibling such as C:\app2\x.dll is not accepted for C:\app. An
            // effective path like ..\x.dll that resolves above the directory throws IOException.
            // The check ignores case.
            var fullDirPath = System.IO.Path.GetFullPath(String.IsNullOrEmpty(dirPath) ? "." : dirPath);
            var fullFilePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(fullDirPath, relativeFilePath));
            var dirPrefix = fullDirPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? fullDirPath : fullDirPath + System.IO.Path.DirectorySeparatorChar;

            if (!fullFilePath.StartsWith(dirPrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException(String.Format("Package file path '{0}' resolves outside of the destination directory.", relativeFilePath));
            }

            return fullFilePath;
        }

        private static void _EnsureDirectoryExists(string filePath)
        {
            var fileDirectoryPath = System.IO.Path.GetDirectoryName(filePath);
            if (!Directory.Exists(fileDirectoryPath))
            {
                Directory.CreateDirectory(fileDirectoryPath);
            }
        }

        private static bool _PathIsInFrameworkProfile(IPackageFile packageFile) => packageFile.Path.StartsWith("lib", StringComparison.InvariantCultureIgnoreCase);
    }
}
