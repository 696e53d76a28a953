/*
 * Paths that take company and product describe the install target. GetTempConfigFilePath,
 * GetNupkgFilePath and GetVersion describe the installer's own folder, and the version read from
 * the package name also names the app-<version> folder.
 */
using Bobcat.Shared.Layouts;
using System.Collections.Generic;


namespace Bobcat.Installer.Layouts
{
  /// <summary>
  /// Where one install scope puts the product, and what it copies from the installer's folder.
  /// </summary>
  public interface IInstallerLayout : IRegistryLayout
  {
    string GetInstallDirPath(string company, string product);

    string GetInstallPkgDirPath(string company, string product);

    /// <summary>
    /// Maps each source path in the installer's folder to its destination in the install folder.
    /// </summary>
    IDictionary<string, string> GetMappedPkgFilePaths(string company, string product);

    IDictionary<string, string> GetMappedExeFilePaths(string company, string product);

    string GetAppVersionFolderPath(string company, string product);

    string GetLatestIconFilePath(string company, string product);

    string GetLocalLogFilePath(string company, string product);

    string GetSystemLogFilePath(string company, string product);

    IEnumerable<string> GetShortcutDirPaths();

    string GetTempConfigFilePath();

    string GetNupkgFilePath();

    string GetVersion();
  }
}
