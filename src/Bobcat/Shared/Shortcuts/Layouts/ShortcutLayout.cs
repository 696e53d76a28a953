/*
 * Derives install paths from where the running assembly sits. The assembly's folder is taken as
 * the current app folder, its parent as the root or product folder, and the root's parent as the
 * company folder. The newest app folder is chosen by the version parsed from each root subfolder.
 * Shortcut folders come from either the per-user list or the machine list, depending on the
 * install type detected from the root. Each folder is expected to hold one "<product>.lnk" file,
 * and those paths are split into existing and missing. Apart from the static folder path and the
 * two lists, every value is recomputed on each call.
 */
using Bobcat.Shared.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Bobcat.Shared.Shortcuts.Layouts
{
    class ShortcutLayout : IShortcutLayout
    {
        // this is where the currently executing version of the product app's exe lives
        private static readonly string _currentDirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        private IEnumerable<string> _localShortcutDirPaths;
        private IEnumerable<string> _machineShortcutDirPaths;

        public ShortcutLayout()
        {
            // The default lists come from the two install types; GetShortcutDirPaths later picks
            // one of them.
            this._localShortcutDirPaths = InstallType.User.DefaultShortcutPaths;
            this._machineShortcutDirPaths = InstallType.Machine.DefaultShortcutPaths;
        }

        /// <summary>
        /// The given lists are stored as they are, and the detected install type still decides
        /// which of them is used.
        /// </summary>
        public ShortcutLayout(IEnumerable<string> localShortcutDirPaths, IEnumerable<string> machineShortcutDirPaths)
        {
            this._localShortcutDirPaths = localShortcutDirPaths;
            this._machineShortcutDirPaths = machineShortcutDirPaths;
        }

        public string GetRootDir()
        {
            // For example, an assembly in C:\Co\Prod\app-1.2.0 gives the root C:\Co\Prod.
            return Directory.GetParent(_currentDirPath).FullName;
        }

        public string GetLatestAppDirName()
        {
            return _GetLatestAppDirName();
        }

        public string GetLatestAppDirPath()
        {
            return Path.Combine(GetRootDir(), GetLatestAppDirName());
        }

        /// <summary>
        /// The icon comes from the newest app folder, not from the folder of the running version.
        /// </summary>
        public string GetLatestIconFilePath()
        {
            return Path.Combine(GetLatestAppDirPath(), Constants.Icon);
        }

        public string GetCurrentExeFileName()
        {
            // The name comes from the process's main module rather than from the assembly, and
            // GetLatestExeFilePath joins it to the newest app folder.
            return Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
        }

        public string GetLatestExeFilePath()
        {
            return Path.Combine(GetLatestAppDirPath(), GetCurrentExeFileName());
        }

        public DirectoryInfo GetProductDirInfo()
        {
            return new DirectoryInfo(GetRootDir());
        }

        public DirectoryInfo GetCompanyDirInfo()
        {
            // Continuing the example, the company folder is C:\Co, so GetCompany returns "Co" and
            // GetProduct returns "Prod".
            return Directory.GetParent(GetProductDirInfo().FullName);
        }

        public string GetProduct()
        {
            return GetProductDirInfo().Name;
        }

        public string GetCompany()
        {
            return GetCompanyDirInfo().Name;
        }

        public string GetLocalLogFilePath()
        {
            // The local log uses the same file name constant as the system log, placed in the log
            // folder under the root.
            return Path.Combine(GetRootDir(), Constants.LogDirName, Constants.SystemLogFileName);
        }

        public string GetSystemLogFilePath()
        {
            // For example, this gives <temp>\<Bobcat folder>\Co\Prod\<log file>, which matches
            // UpdaterLayout.GetSystemLogFile for the same company and product.
            return Path.Combine(new string[] { Path.GetTempPath(), Constants.BobcatDirName, GetCompany(), GetProduct(), Constants.SystemLogFileName });
        }

        private IInstallType _GetInstallType()
        {
            return InstallType.FromRootDir(GetRootDir());
        }

        public IEnumerable<string> GetShortcutDirPaths()
        {
            // The install type is detected again from the root on every call.
            return IsMachineInstall() ? _machineShortcutDirPaths : _localShortcutDirPaths;
        }

        public bool IsMachineInstall()
        {
            return _GetInstallType() == InstallType.Machine;
        }

        private string _GetLatestAppDirName()
        {
            // EnumerateDirectories yields paths prefixed with the root, so the value returned is a
            // path rather than a bare name, and Path.Combine in GetLatestAppDirPath returns that
            // same path because it is rooted.
            return _GetAppDirNames(GetRootDir())
                .OrderByDescending((string appFolder) => VersionHelper.FromAppDir(appFolder))
                .First();
        }

        private IEnumerable<string> _GetAppDirNames(string rootDir)
        {
            // When no subfolder qualifies as an app folder, the sequence holds one empty string,
            // so First still has an element to return.
            return Directory.EnumerateDirectories(rootDir)
                .Where(VersionHelper.IsAppDir)
                .DefaultIfEmpty(string.Empty);
        }

        public IEnumerable<string> GetExistingShortcutFilePaths(string product)
        {
            // Existence is checked once, when this is called, and ToArray keeps later enumeration
            // from checking the disk again.
            return GetShortcutDirPaths()
                .Select(dirPath => _CreateLnkFilePath(dirPath, product))
                .Where(File.Exists)
                .ToArray();
        }

        public IEnumerable<string> GetMissingShortcutFilePaths(string product)
        {
            return GetShortcutDirPaths()
                .Select(dirPath => _CreateLnkFilePath(dirPath, product))
                .Where(filePath => !File.Exists(filePath))
                .ToArray();
        }

        private static string _CreateLnkFilePath(string dir, string product)
        {
            // For example, dir C:\Menu and product "Prod" give C:\Menu\Prod.lnk.
            return Path.Combine(dir, String.Format("{0}.lnk", product));
        }
    }
}
