/*
 * Deletes old package files and app folders, keeping the newest KeepCount of each by the version
 * VersionHelper parses from the name. _GetPruneable does the choosing: it filters the matching
 * items, pairs each with its version, sorts newest first and skips the number to keep. Pruning app
 * folders kills processes running from the chosen folders and then deletes them recursively. The
 * overloads that take sequences choose without touching the disk.
 */
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Bobcat.Shared.Helpers;
using System;

namespace Bobcat.Shared.Updates.Helpers
{
    class PruningHelper
    {
        /// <summary>
        /// Two versions are kept: with five matches, the three oldest are returned.
        /// </summary>
        private static readonly int _keepCount = 2;

        public static int KeepCount { get { return _keepCount; } }

        public static void PruneNupkgs(string packageDir)
        {
            // ToArray fixes the list before deleting, so the enumeration is not read while files
            // disappear.
            var nupkgFilePaths = GetPruneableNupkgFiles(packageDir).ToArray();
            foreach (var nupkgFilePath in nupkgFilePaths)
            {
                File.Delete(nupkgFilePath);
            }
        }

        public static void PruneAppDirs(string rootDir)
        {
            var appDirs = GetPruneableAppDirs(rootDir).ToArray();

            // Processes are killed before deleting because files in use by a running process
            // cannot be removed.
            ProcessHelper.KillRunningProcessesInDirPaths(appDirs);
            foreach (var appDir in appDirs)
            {
                Directory.Delete(appDir, true);
            }
        }

        public static IEnumerable<string> GetPruneableNupkgFiles(string packagesDir)
        {
            // No search pattern is given; VersionHelper.IsNupkg filters the names instead.
            return GetPruneableNupkgFiles(Directory.EnumerateFiles(packagesDir));
        }

        public static IEnumerable<string> GetPruneableNupkgFiles(IEnumerable<string> files)
        {
            return _GetPruneable(files, VersionHelper.IsNupkg, _NupkgToVersion, KeepCount);
        }

        public static IEnumerable<string> GetPruneableAppDirs(string rootDir)
        {
            // The running-process filter is applied after the keep count. For example, with 1.3,
            // 1.2, 1.1 and 1.0 present and 1.0 running, skipping two leaves 1.1 and 1.0, and then
            // 1.0 drops out, so only 1.1 is returned.
            return GetPruneableAppDirs(Directory.EnumerateDirectories(rootDir)).Where(dirPath => !ProcessHelper.IsProcessRunningInDir(dirPath));
        }

        public static IEnumerable<string> GetPruneableAppDirs(IEnumerable<string> dirs)
        {
            return _GetPruneable(dirs, VersionHelper.IsAppDir, _AppDirToVersion, KeepCount);
        }

        private static IEnumerable<string> _GetPruneable(IEnumerable<string> collection, Func<string, bool> isMatch, Func<string, Version> getVersion, int countToKeep)
        {
            // For example, nupkgs at 1.0, 2.0 and 1.5 sort to 2.0, 1.5, 1.0, and skipping two
            // leaves [1.0]; two or fewer matches give an empty result. ToArray parses each version
            // once, at call time.
            return collection.Where(isMatch).Select(path => new { Path = path, Version = getVersion(path) }).OrderByDescending(x => x.Version).Skip(countToKeep).Select(x => x.Path).ToArray();
        }

        private static Version _NupkgToVersion(string nupkgFilePath)
        {
            return VersionHelper.FromNupkgFile(nupkgFilePath);
        }

        private static Version _AppDirToVersion(string appDirPath)
        {
            return VersionHelper.FromAppDir(appDirPath);
        }

        private static IEnumerable<string> _GetNupkgFiles(string packagesDir)
        {
            return Directory.EnumerateFiles(packagesDir, "*.nupkg");
        }

        private static IEnumerable<string> _GetAppDirs(string rootDir)
        {
            return Directory.EnumerateDirectories(rootDir, "app-*");
        }
    }
}
