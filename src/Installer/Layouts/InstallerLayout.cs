using Bobcat.Shared;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Layouts;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;


namespace Bobcat.Installer.Layouts
{
  /// <summary>
  /// The installer's folder holds the temp config, one &lt;Product&gt;.&lt;version&gt;.full.nupkg and the
  /// product's exes; the install folder is &lt;root&gt;/&lt;Company&gt;/&lt;Product&gt;, laid out as the updater's
  /// and the app's layouts read it.
  /// </summary>
  public abstract class InstallerLayout : IInstallerLayout
  {
    protected abstract string RootDirPath { get; }

    internal abstract IRegistryLayout RegistryLayout { get; }

    internal abstract IInstallType InstallType { get; }

    /// <summary>
    /// The exes copied into the install folder, each prefixed there with the product.
    /// </summary>
    protected abstract IEnumerable<string> ExeFileNames { get; }

    public IRegistryHelper RegistryHelper => RegistryLayout.RegistryHelper;

    public string GetUninstallRegistryPath(string company, string product) => RegistryLayout.GetUninstallRegistryPath(company, product);

    public string GetInstallDirPath(string company, string product) => Path.Combine(RootDirPath, company, product);

    public string GetInstallPkgDirPath(string company, string product) => Path.Combine(GetInstallDirPath(company, product), Constants.Packages);

    public IDictionary<string, string> GetMappedPkgFilePaths(string company, string product)
    {
      var nupkg = GetNupkgFilePath();
      return new Dictionary<string, string> { { nupkg, Path.Combine(GetInstallPkgDirPath(company, product), Path.GetFileName(nupkg)) } };
    }

    public IDictionary<string, string> GetMappedExeFilePaths(string company, string product)
    {
      return ExeFileNames.ToDictionary(name => Path.Combine(CurrentDirPath, name), name => Path.Combine(GetInstallDirPath(company, product), product + name));
    }

    public string GetAppVersionFolderPath(string company, string product) => Path.Combine(GetInstallDirPath(company, product), $"app-{GetVersion()}");

    public string GetLatestIconFilePath(string company, string product) => Path.Combine(GetAppVersionFolderPath(company, product), Constants.Icon);

    public string GetLocalLogFilePath(string company, string product) => Path.Combine(GetInstallDirPath(company, product), Constants.LogDirName, Constants.SystemLogFileName);

    public string GetSystemLogFilePath(string company, string product) => Path.Combine(Path.GetTempPath(), Constants.BobcatDirName, company, product, Constants.SystemLogFileName);

    public IEnumerable<string> GetShortcutDirPaths() => InstallType.DefaultShortcutPaths;

    public string GetTempConfigFilePath() => Path.Combine(CurrentDirPath, Constants.Config);

    /// <summary>
    /// The first full package in the installer's folder; null when there is none.
    /// </summary>
    public string GetNupkgFilePath() => Directory.EnumerateFiles(CurrentDirPath).FirstOrDefault(VersionHelper.IsNupkg);

    public string GetVersion() => VersionHelper.FromNupkgFile(GetNupkgFilePath()).ToString();

    public static string CurrentDirPath { get; } = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
  }
}
