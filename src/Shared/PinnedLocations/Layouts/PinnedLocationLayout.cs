/*
 * Derives every install path from the folder holding the executing assembly. It treats that
 * folder's parent as the product root and the root's parent as the company folder, so
 * Company\Product\app-1.2.0 gives the root Company\Product. The newest app folder is picked by the
 * version parsed from each subfolder of the root, and the icon path is built on top of it. Nothing
 * is cached, so each call lists the file system again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.PinnedLocations.Layouts
{
    /// <summary>
    /// Like ShortcutLayout, it takes the icon from the newest app folder, not from the running
    /// folder.
    /// </summary>
    internal class PinnedLocationLayout : IPinnedLocationLayout
    {
        public string GetRootDirPath()
        {
            return Directory.GetParent(_currentDirPath).FullName;
        }

        public string GetLatestAppDirName()
        {
            return _GetLatestAppDirName();
        }

        public string GetLatestAppDirPath()
        {
            return Path.Combine(GetRootDirPath(), GetLatestAppDirName());
        }

        public string GetLatestIconFilePath()
        {
            return Path.Combine(GetLatestAppDirPath(), Constants.Icon);
        }
        
        public DirectoryInfo GetProductDirInfo()
        {
            return new DirectoryInfo(GetRootDirPath());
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
            return Path.Combine(GetRootDirPath(), Constants.LogDirName, Constants.SystemLogFileName);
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
        
        public IEnumerable<string> GetPinnedDirPaths()
        {
            return new string[] { Constants.UserPinnedLocationsDirPath };
        }
        
        /// <summary>
        /// With no app folders, DefaultIfEmpty yields one empty string, so the latest path falls
        /// back to the root itself.
        /// </summary>
        private string _GetLatestAppDirName()
        {
            // EnumerateDirectories yields full paths, and Path.Combine returns its second argument
            // when that argument is rooted. GetLatestAppDirPath therefore ends up as the chosen
            // folder's full path, and the folder with the highest parsed version comes first.
            return _GetAppDirNames(GetRootDirPath())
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

        public string GetCurrentExeFileName()
        {
            return Path.GetFileName(Assembly.GetEntryAssembly().Location);
        }

        /// <summary>
        /// Set once per instance, when the layout is created, from the assembly running this code,
        /// which may differ from the entry assembly named by GetCurrentExeFileName.
        /// </summary>
        private string _currentDirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
    }
}
