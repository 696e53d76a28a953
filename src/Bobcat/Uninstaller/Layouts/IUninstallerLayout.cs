/*
 * Extends the registry layout with the locations an uninstaller works with: temporary exe and log
 * paths, the running exe, shortcut and app directories, system logs and the directory to remove.
 */
namespace Bobcat.Uninstaller.Layouts
{
    using System.Collections.Generic;
    using Bobcat.Shared.Layouts;

    public interface IUninstallerLayout : IRegistryLayout
    {
        string GetTempUninstallExePath(string product);

        string GetTempUninstallDirPath();

        string GetCurrentDirPath();

        string GetRunningExeFilePath();

        string GetConfigFilePath();

        /// <summary>
        /// Distinguishes a machine-wide uninstall from a per-user one.
        /// </summary>
        bool GetIsMachineUninstall();

        IEnumerable<string> GetShortcutDirPaths();

        string GetDirPathToRemove();

        string GetTempLogDirPath();

        string GetTempLogFilePath();

        string GetSystemLogDirPath();

        string GetSystemLogFilePath(string company, string product);

        /// <summary>
        /// App directories are looked up under the rootDir passed in.
        /// </summary>
        IEnumerable<string> GetAppDirPaths(string rootDir);
    }
}
