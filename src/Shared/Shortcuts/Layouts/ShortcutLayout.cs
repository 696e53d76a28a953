/*
 * Derives install paths from where the running code sits. The folder holding this assembly is
 * taken as an app folder, its parent as the product root, and the root's parent as the company
 * folder. From these it builds the paths of the newest app folder, exe and icon, the two log
 * paths, and the product's .lnk paths in the machine or per-user shortcut folders, chosen by the
 * install type read from the root. Apart from the assembly folder and the two shortcut-folder
 * lists, nothing is stored, so each call reads the file system again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Shortcuts.Layouts
{
    internal class ShortcutLayout : IShortcutLayout
    {
        /// <summary>
        /// Takes the default shortcut folders of each install type; the other constructor lets
        /// callers supply their own.
        /// </summary>
        public ShortcutLayout()
        {
            _localShortcutDirPaths = InstallType.User.DefaultShortcutPaths;
            _machineShortcutDirPaths = InstallType.Machine.DefaultShortcutPaths;
        }
        
        public ShortcutLayout(IEnumerable<string> localShortcutDirPaths, IEnumerable<string> machineShortcutDirPaths)
        {
            _localShortcutDirPaths = localShortcutDirPaths;
            _machineShortcutDirPaths = machineShortcutDirPaths;
        }

        public string GetRootDir()
        {
            // Example: with this assembly in C:\Co\Prod\<app>, the root is C:\Co\Prod, GetProduct
            // returns "Prod" and GetCompany returns "Co".
            return Directory.GetParent(_currentDirPath).FullName;
        }
        
        public string GetLatestAppDirName()
        {
            return _GetLatestAppDirName();
        }

        public string GetLatestAppDirPath()
        {
            // The app folder entry is the full path EnumerateDirectories yields under the rooted
            // GetRootDir result, so Path.Combine returns it unchanged; with no app folder the
            // entry is empty and the root itself is returned.
            return Path.Combine(GetRootDir(), GetLatestAppDirName());
        }

        /// <summary>
        /// Reads the icon from the newest app folder, the one the shortcuts point to.
        /// </summary>
        public string GetLatestIconFilePath()
        {
            return Path.Combine(GetLatestAppDirPath(), Constants.Icon);
        }
        
        public string GetCurrentExeFileName()
        {
            // Uses the entry assembly, so this is the name of the exe the process started from,
            // not of this library; GetLatestExeFilePath looks for the same name in the newest app
            // folder.
            return Path.GetFileName(Assembly.GetEntryAssembly().Location);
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
            // The local log sits in a log folder under the root and uses the same file name as the
            // system log.
            return Path.Combine(GetRootDir(), Constants.LogDirName, Constants.SystemLogFileName);
        }

        public string GetSystemLogFilePath()
        {
            return Path.Combine(
                Path.GetTempPath(),
                Constants.BobcatDirName,
                GetCompany(),
                GetProduct(),
                Constants.SystemLogFileName);
        }

        private IInstallType _GetInstallType()
        {
            return InstallType.FromRootDir(GetRootDir());
        }
        
        public IEnumerable<string> GetShortcutDirPaths()
        {
            // A machine install uses the machine list; any other install type uses the local list.
            return IsMachineInstall() ? _machineShortcutDirPaths : _localShortcutDirPaths;
        }
        
        public bool IsMachineInstall()
        {
            return _GetInstallType() == InstallType.Machine;
        }

        private string _GetLatestAppDirName()
        {
            // Sorted newest first by VersionHelper's version; First cannot throw, because an empty
            // folder list becomes a single empty string.
            return _GetAppDirNames(GetRootDir())
                .OrderByDescending(appFolder => VersionHelper.FromAppDir(appFolder))
                .First();
        }

        private IEnumerable<string> _GetAppDirNames(string rootDir)
        {
            return Directory
                .EnumerateDirectories(rootDir)
                .Where(dirName => VersionHelper.IsAppDir(dirName))
                .DefaultIfEmpty(string.Empty);
        }

        public IEnumerable<string> GetExistingShortcutFilePaths(string product)
        {
            // There is one candidate .lnk, named after the product, per shortcut folder. ToArray
            // fixes which files existed at the time of the call, and GetMissingShortcutFilePaths
            // makes the opposite check.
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
            return Path.Combine(dir, string.Format("{0}.lnk", product));
        }

        /// <summary>
        /// Read once, when the class is first used; every path derived from the root starts from
        /// this folder.
        /// </summary>
        private static readonly string _currentDirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        private IEnumerable<string> _localShortcutDirPaths;
        private IEnumerable<string> _machineShortcutDirPaths;
    }
}
