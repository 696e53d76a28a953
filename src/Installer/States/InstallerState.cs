/*
 * Base state for install runs. Each path and name is resolved through the injected layout, using
 * the company and product read from the temporary config file. Nothing is cached, so
 * GetInstallDirPath parses the config twice, once for company and once for product. An edit to
 * that file between steps changes every path computed later.
 */
using Bobcat.Installer.Layouts;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Models;
using System.Collections.Generic;


namespace Bobcat.Installer.States
{
  public abstract class InstallerState : State
  {
    protected IInstallerLayout Layout;

    protected InstallerState(IInstallerLayout installerLayout)
    {
      Layout = installerLayout;
    }

    public string GetInstallDirPath()
    {
      return Layout.GetInstallDirPath(GetCompany(), GetProduct());
    }

    public string GetInstallPkgDirPath()
    {
      return Layout.GetInstallPkgDirPath(GetCompany(), GetProduct());
    }

    public IDictionary<string, string> GetMappedPkgFilePaths()
    {
      return Layout.GetMappedPkgFilePaths(GetCompany(), GetProduct());
    }

    public IDictionary<string, string> GetMappedExeFilePaths()
    {
      return Layout.GetMappedExeFilePaths(GetCompany(), GetProduct());
    }

    public string GetTempConfigFilePath()
    {
      return Layout.GetTempConfigFilePath();
    }

    /// <summary>
    /// A new parse on each access; see the overview for the cost.
    /// </summary>
    Config _Config => Config.FromJsonFile(GetTempConfigFilePath());

    public string GetCompany()
    {
      return _Config.Company;
    }

    public string GetProduct()
    {
      return _Config.Product;
    }

    public string GetAppName()
    {
      return _Config.AppName;
    }

    public IRegistryHelper RegistryHelper => Layout.RegistryHelper;

    public string GetUninstallRegistryPath()
    {
      // Keeping one parsed Config reads the file once, and company and product come from the same
      // read.
      var config = _Config;
      return Layout.GetUninstallRegistryPath(config.Company, config.Product);
    }

    public IEnumerable<string> GetShortcutDirPaths()
    {
      return Layout.GetShortcutDirPaths();
    }

    public string GetLatestIconFilePath()
    {
      return Layout.GetLatestIconFilePath(GetCompany(), GetProduct());
    }

    public string GetAppVersionFolderPath()
    {
      return Layout.GetAppVersionFolderPath(GetCompany(), GetProduct());
    }

    public string GetNupkgFilePath()
    {
      return Layout.GetNupkgFilePath();
    }

    public string GetVersion()
    {
      return Layout.GetVersion();
    }
  }
}
