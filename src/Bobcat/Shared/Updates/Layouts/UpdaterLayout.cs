/*
 * Computes the paths of one installation from a root given to the constructor rather than from the
 * running assembly. These cover the packages folder, versioned app folders named "app-<version>",
 * full and delta nupkg files named "<product>.<version>.full|delta.nupkg", product-prefixed
 * executables, logs, the lock file and the Bobcat folder. The install type is detected from the
 * root on each call and supplies the registry layout and helper. Most path methods are virtual, so
 * a subclass can replace one path.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Bobcat.Shared.PinnedLocations.Layouts;
using Bobcat.Shared.Shortcuts.Layouts;
using Bobcat.Shared.Layouts;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Updates.Layouts
{
    class UpdaterLayout : IUpdaterLayout, IRegistryLayout
    {
        private readonly string _rootDir;

        public UpdaterLayout(string rootDir)
        {
            _rootDir = rootDir;
        }

        public virtual string GetRootDir()
        {
            return _rootDir;
        }

        public virtual string GetPackagesDir()
        {
            return Path.Combine(_rootDir, Constants.Packages);
        }

        public virtual string GetSystemTempDir(string company, string product)
        {
            // For example, company "Co" and product "Prod" give <temp>\<Bobcat folder>\Co\Prod.
            return Path.Combine(Path.GetTempPath(), Constants.BobcatDirName, company, product);
        }

        public virtual string GetAppDir(string version)
        {
            // The packages, app and config paths use _rootDir directly, so overriding GetRootDir
            // does not move them, whereas the lock, log, exe and latest-app paths follow
            // GetRootDir. For example, version "1.2.3" gives root\app-1.2.3.
            return Path.Combine(_rootDir, String.Format("app-{0}", version));
        }

        public virtual string GetAppDir(Version version)
        {
            // Version.ToString keeps only the parts it was built with, so new Version(1, 2) gives
            // app-1.2, not app-1.2.0.
            return GetAppDir(version.ToString());
        }

        public virtual string GetConfigFile()
        {
            return Path.Combine(_rootDir, Constants.Config);
        }

        public string GetLockFilePath()
        {
            // This method is not virtual, but it goes through GetRootDir, so a root override still
            // moves the lock file.
            return Path.Combine(GetRootDir(), ".lock");
        }

        public virtual string GetFullNupkgFile(string product, string version)
        {
            // For example, "Prod" and "1.2.3" give packages\Prod.1.2.3.full.nupkg.
            return Path.Combine(GetPackagesDir(), String.Format("{0}.{1}.full.nupkg", product, version));
        }

        public virtual string GetFullNupkgFile(string product, Version version)
        {
            return GetFullNupkgFile(product, version.ToString());
        }


        public virtual string GetDeltaNupkgFile(string product, string version)
        {
            return Path.Combine(GetPackagesDir(), String.Format("{0}.{1}.delta.nupkg", product, version));
        }

        public virtual string GetDeltaNupkgFile(string product, Version version)
        {
            return GetDeltaNupkgFile(product, version.ToString());
        }

        public virtual string GetLocalLogFile()
        {
            // The result is the same path ShortcutLayout.GetLocalLogFilePath builds for an equal
            // root.
            return Path.Combine(GetRootDir(), Constants.LogDirName, Constants.SystemLogFileName);
        }

        public virtual string GetSystemLogFile(string company, string product)
        {
            return Path.Combine(GetSystemTempDir(company, product), Constants.SystemLogFileName);
        }

        public virtual string GetUpdaterFilePath(string product)
        {
            // The product and the suffix constant are joined with no separator, so the suffix
            // alone decides the rest of the file name.
            return Path.Combine(GetRootDir(), product + Constants.UpdaterExe);
        }

        public virtual string GetServiceFilePath(string product)
        {
            return Path.Combine(GetRootDir(), product + Constants.ServiceExe);
        }

        public virtual string GetUninstallerFilePath(string product)
        {
            return Path.Combine(GetRootDir(), product + Constants.UninstallerExe);
        }

        public virtual string GetLatestAppDirPath()
        {
            // The choice of newest folder matches ShortcutLayout; when no app folder exists, the
            // name is empty and the result is the root itself.
            return Path.Combine(GetRootDir(), _GetLatestAppDirName());
        }

        public virtual string GetIconFilePath(Version version)
        {
            // This uses the folder of the given version, whereas GetLatestIconFilePath uses
            // whichever app folder is newest on disk.
            return Path.Combine(GetAppDir(version), Constants.Icon);
        }

        public virtual string GetLatestIconFilePath()
        {
            return Path.Combine(GetLatestAppDirPath(), Constants.Icon);
        }

        public virtual string GetUpdateBobcatDirPath()
        {
            return Path.Combine(GetRootDir(), Constants.BobcatDirName);
        }

        private string _GetLatestAppDirName()
        {
            // DefaultIfEmpty in _GetAppDirNames guarantees First one element; the returned value
            // is a full path because EnumerateDirectories prefixes the root.
            return _GetAppDirNames(GetRootDir()).OrderByDescending(appFolder => VersionHelper.FromAppDir(appFolder)).First();
        }

        private IEnumerable<string> _GetAppDirNames(string rootDir)
        {
            return Directory.EnumerateDirectories(rootDir).Where(VersionHelper.IsAppDir).DefaultIfEmpty(string.Empty);
        }

        private IInstallType _GetInstallType()
        {
            return InstallType.FromRootDir(GetRootDir());
        }

        public bool IsMachineInstall()
        {
            return _GetInstallType() == InstallType.Machine;
        }

        /// <summary>
        /// The path comes from the registry layout of the install type detected now, so machine and
        /// user installs can give different paths.
        /// </summary>
        public string GetUninstallRegistryPath(string company, string product)
        {
            return _RegistryLayout.GetUninstallRegistryPath(company, product);
        }

        private IRegistryLayout _RegistryLayout
        {
            // Each access detects the install type again from the root; nothing is cached.
            get { return _GetInstallType().RegistryLayout; }
        }

        public IRegistryHelper RegistryHelper
        {
            get { return _GetInstallType().RegistryHelper; }
        }
    }
}
