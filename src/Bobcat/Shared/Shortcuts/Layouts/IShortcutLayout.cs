/*
 * Declares the contract through which shortcut code looks up install, app, icon and executable
 * paths, product and company names and directories, log files, and shortcut locations, so all of
 * them come from one layout object.
 */
namespace Bobcat.Shared.Shortcuts.Layouts
{
    using System.Collections.Generic;
    using System.IO;

    internal interface IShortcutLayout
    {
        string GetRootDir();

        string GetLatestAppDirName();

        string GetLatestAppDirPath();

        string GetLatestIconFilePath();

        string GetCurrentExeFileName();

        string GetLatestExeFilePath();

        /// <summary>
        /// These two return DirectoryInfo rather than a path string, matching the pinned location
        /// layout.
        /// </summary>
        DirectoryInfo GetProductDirInfo();

        DirectoryInfo GetCompanyDirInfo();

        string GetProduct();

        string GetCompany();

        string GetLocalLogFilePath();

        string GetSystemLogFilePath();

        IEnumerable<string> GetShortcutDirPaths();

        /// <summary>
        /// Both take the product as an argument instead of reading it from GetProduct.
        /// </summary>
        IEnumerable<string> GetExistingShortcutFilePaths(string product);

        IEnumerable<string> GetMissingShortcutFilePaths(string product);

        bool IsMachineInstall();
    }
}
