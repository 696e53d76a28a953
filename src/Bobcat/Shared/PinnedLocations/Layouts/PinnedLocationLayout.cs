/*
 * Works out paths for an installed product from where the running assembly sits: the folder above
 * the assembly's folder is the product root, and the folder above that is the company. From these
 * it builds the newest app folder, the icon inside it, the local and temp log paths, and the
 * pinned-location folder list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.PinnedLocations.Layouts {
    internal class PinnedLocationLayout : IPinnedLocationLayout {
        /// <summary>
        /// Captured once, when the object is built, from the executing assembly's location.
        /// </summary>
        private string _currentDirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public string GetRootDirPath() {
            return Directory.GetParent(_currentDirPath)
                .FullName;
        }

        public string GetLatestAppDirName() {
            return _GetLatestAppDirName();
        }

        public string GetLatestAppDirPath() {
            // When no app folder qualifies, the latest name is the empty string, so this path is
            // the root folder itself.
            return Path.Combine(GetRootDirPath(), GetLatestAppDirName());
        }

        public string GetLatestIconFilePath() {
            return Path.Combine(GetLatestAppDirPath(), Constants.Icon);
        }

        public DirectoryInfo GetProductDirInfo() {
            return new DirectoryInfo(GetRootDirPath());
        }

        public DirectoryInfo GetCompanyDirInfo() {
            return Directory.GetParent(
                GetProductDirInfo().FullName);
        }

        public string GetProduct() {
            return GetProductDirInfo().Name;
        }

        public string GetCompany() {
            return GetCompanyDirInfo().Name;
        }

        public string GetLocalLogFilePath() {
            return Path.Combine(
                GetRootDirPath(),
                Constants.LogDirName,
                Constants.SystemLogFileName);
        }

        public string GetSystemLogFilePath() {
            return Path.Combine(
                Path.GetTempPath(),
                Constants.BobcatDirName,
                GetCompany(),
                GetProduct(),
                Constants.SystemLogFileName);
        }

        public IEnumerable<string> GetPinnedDirPaths() {
            return new[] {
                Constants.UserPinnedLocationsDirPath
            };
        }

        private string _GetLatestAppDirName() {
            // Picks the highest version returned by VersionHelper.FromAppDir; DefaultIfEmpty
            // ensures First always finds the empty name when there is no app folder.
            return _GetAppDirNames(GetRootDirPath())
                .OrderByDescending(appFolder => VersionHelper.FromAppDir(appFolder))
                .First();
        }

        private IEnumerable<string> _GetAppDirNames(string rootDir) {
            return Directory.EnumerateDirectories(rootDir)
                .Where(VersionHelper.IsAppDir)
                .DefaultIfEmpty(string.Empty);
        }

        public string GetCurrentExeFileName() {
            // The Process handle is disposed after the executable's file name is read.
            using (var proc = Process.GetCurrentProcess()) {
                return Path.GetFileName(proc.MainModule.FileName);
            }
        }
    }
}
