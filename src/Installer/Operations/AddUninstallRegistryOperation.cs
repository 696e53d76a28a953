/*
 * Writes the uninstall registry values at the state's uninstall path, computing them from the
 * state on each call. GetMessage lists the same values as strings, so the log shows what is
 * written.
 */
using Bobcat.Shared;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace Bobcat.Installer.Operations
{
  /// <summary>
  /// Writes the uninstall entry (HKCU or HKLM, by the layout) that the updater later refreshes.
  /// </summary>
  public class AddUninstallRegistryOperation<TState> : Operation<TState> where TState : States.InstallerState
  {
    public override TState Consume(TState state)
    {
      state.RegistryHelper.SetValues(state.GetUninstallRegistryPath(), _GetValues(state));
      return state;
    }

    public override string GetMessage(TState state)
    {
      return StringsHelper.GetList($"Adding the following values to {state.GetUninstallRegistryPath()}:",
          _GetValues(state).ToDictionary(kvp => kvp.Key, kvp => kvp.Value.ToString()));
    }

    private static IDictionary<string, object> _GetValues(TState state)
    {
      var installDirPath = state.GetInstallDirPath();
      // UninstallString names the product-prefixed uninstaller that CopyExeFilesOperation places
      // in the install folder; product "Foo" gives <install>\FooUninstaller.exe. DisplayIcon
      // points at the icon inside the new app version folder.
      return new Dictionary<string, object>
      {
        { "DisplayName", state.GetProduct() },
        { "DisplayVersion", state.GetVersion() },
        { "DisplayIcon", state.GetLatestIconFilePath() },
        { "Publisher", state.GetCompany() },
        { "InstallLocation", installDirPath },
        { "UninstallString", Path.Combine(installDirPath, state.GetProduct() + Constants.UninstallerExe) }
      };
    }
  }
}
