/*
 * Holds the state of the installation check. Company, product and app name come from the config
 * file at the layout's path. The candidate install directories are the layout's local and machine
 * paths for that company and product. Installed and InstalledDirPath start empty for operations to
 * fill in.
 */
using Bobcat.Installer.Layouts;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Models;
using System.Collections.Generic;


namespace Bobcat.Installer.States
{
  public class CheckInstallationState : State
  {
    public CheckInstallationState(ICheckInstallationLayout layout)
    {
      _layout = layout;
    }

    public IEnumerable<string> LogFilePaths
    {
      get
      {
        return new[] { _layout.GetSystemLogFilePath(Company, Product) };
      }
    }

    public string Company
    {
      get
      {
        return _Config.Company;
      }
    }

    public string Product
    {
      get
      {
        return _Config.Product;
      }
    }

    public string AppName
    {
      get
      {
        return _Config.AppName;
      }
    }

    public bool Installed { get; set; }
    public string InstalledDirPath { get; set; }

    public IEnumerable<string> GetPotentialInstallPaths()
    {
      return new[]
             {
                _layout.GetLocalInstallDirPath(Company, Product),
                _layout.GetMachineInstallDirPath(Company, Product)
             };
    }

    ICheckInstallationLayout _layout;
    /// <summary>
    /// Parsed again on every access, so GetPotentialInstallPaths reads the file four times.
    /// </summary>
    private Config _Config => Config.FromJsonFile(_layout.GetConfigFilePath());
  }
}
