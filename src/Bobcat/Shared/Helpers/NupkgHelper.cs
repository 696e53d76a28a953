/*
 * Unpacks a package archive into a folder, writing its lib files and then its content files at
 * their effective paths. Each target path is checked to stay inside the destination folder, and an
 * existing file at that path is replaced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NuGet;

namespace Bobcat.Shared.Helpers {
    internal static class NupkgHelper {
        public static void Extract(string sourceFilePath, string destinationDirPath) {
            var pkg = new ZipPackage(sourceFilePath);
            // Lib files whose Path starts with "lib" are sorted by path, and content files are
            // appended after them. Because each copy replaces an existing file, later files win
            // when two share an effective path; content files win over lib files. For example, if
            // lib/net40/A.dll and lib/net45/A.dll map to the same path, the net45 copy, which
            // sorts later, is the one left.
            Copy(pkg.GetLibFiles().Where(_PathIsInFrameworkProfile).OrderBy(pF => pF.Path).Concat(pkg.GetContentFiles()).ToArray(), destinationDirPath);
        }

        public static void Copy(IEnumerable<IPackageFile> packageFiles, string destinationDirPath) {
            foreach (var packageFile in packageFiles) {
                Copy(packageFile, destinationDirPath);
            }
        }

        public static void Copy(IPackageFile packageFile, string destinationDirPath) {
            var path = _GetPathInsideDir(destinationDirPath, packageFile.EffectivePath);
            var fileInfo = new FileInfo(path);
            if(fileInfo.Exists) {
                // The delete is needed because FileMode.CreateNew below throws when the file
                // already exists.
                fileInfo.Delete();
            }
            _EnsureDirectoryExists(path);

            using(var packageFileStream = packageFile.GetStream())
            using(var writeStream = fileInfo.Open(FileMode.CreateNew, FileAccess.Write)) {
                packageFileStream.CopyTo(writeStream);
            }
        }

        private static string _GetPathInsideDir(string dirPath, string relativePath) {
            // A null or empty destination means the current directory.
            var baseDirPath = Path.GetFullPath(string.IsNullOrEmpty(dirPath) ? "." : dirPath);
            var fullPath = Path.GetFullPath(Path.Combine(baseDirPath, relativePath));
            // The separator is appended so that a sibling such as C:\outside is not accepted as
            // inside C:\out. A relative path like ..\x resolves to C:\x and is rejected.
            var prefix = baseDirPath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDirPath : baseDirPath + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
                throw new InvalidDataException(string.Format("Package file path '{0}' is outside of the destination directory.", relativePath));
            }
            return fullPath;
        }

        private static void _EnsureDirectoryExists(string filePath) {
            var dirPath = Path.GetDirectoryName(filePath);
            if(!Directory.Exists(dirPath)) {
                Directory.CreateDirectory(dirPath);
            }
        }

        private static bool _PathIsInFrameworkProfile(IPackageFile packageFile) {
            // The test is case-insensitive, so "Lib/..." also counts.
            return packageFile.Path.StartsWith("lib", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
