/*
 * Extends the registry layout with the locations an updater needs: app, package, config, lock,
 * log, icon and executable paths. Most app, icon and nupkg lookups come in string and Version
 * overloads, so callers can pass either form. System temp and log paths take company and product,
 * and executable paths take the product.
 */
using System;

namespace Bobcat.Shared.Updates.Layouts
{
    using Bobcat.Shared.Layouts;

    internal interface IUpdaterLayout : IRegistryLayout
    {
        string GetRootDir();

        string GetPackagesDir();

        string GetSystemTempDir(string company, string product);

        string GetAppDir(string version);

        string GetAppDir(Version version);

        string GetConfigFile();

        string GetLockFilePath();

        /// <summary>
        /// Full and delta nupkg paths are both keyed by product plus version.
        /// </summary>
        string GetFullNupkgFile(string product, string version);

        string GetFullNupkgFile(string product, Version version);

        string GetDeltaNupkgFile(string product, string version);

        string GetDeltaNupkgFile(string product, Version version);

        string GetLocalLogFile();

        string GetSystemLogFile(string company, string product);

        string GetUpdaterFilePath(string product);

        string GetServiceFilePath(string product);

        string GetUninstallerFilePath(string product);

        string GetLatestAppDirPath();

        string GetIconFilePath(Version version);

        string GetLatestIconFilePath();

        string GetUpdateBobcatDirPath();

        /// <summary>
        /// Reports whether this layout describes a machine-wide rather than per-user install.
        /// </summary>
        bool IsMachineInstall();
    }
}
