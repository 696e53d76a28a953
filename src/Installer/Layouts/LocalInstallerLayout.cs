using Bobcat.Shared;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Layouts;
using System;
using System.Collections.Generic;


namespace Bobcat.Installer.Layouts
{
  /// <summary>
  /// Installs under the user's LocalApplicationData, with the uninstall entry under HKCU and no
  /// service.
  /// </summary>
  public class LocalInstallerLayout : InstallerLayout
  {
    protected override string RootDirPath => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

    internal override IRegistryLayout RegistryLayout => Shared.Layouts.RegistryLayout.User;

    internal override IInstallType InstallType => Shared.Helpers.InstallType.User;

    protected override IEnumerable<string> ExeFileNames => new[] { Constants.UpdaterExe, Constants.UninstallerExe };
  }
}
