using Bobcat.Shared;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Layouts;
using System;
using System.Collections.Generic;


namespace Bobcat.Installer.Layouts
{
  /// <summary>
  /// Installs under %ProgramFiles% for every user, with the uninstall entry under HKLM.
  /// </summary>
  public class MachineInstallerLayout : InstallerLayout
  {
    protected override string RootDirPath => Environment.GetEnvironmentVariable("ProgramFiles");

    internal override IRegistryLayout RegistryLayout => Shared.Layouts.RegistryLayout.Machine;

    internal override IInstallType InstallType => Shared.Helpers.InstallType.Machine;

    protected override IEnumerable<string> ExeFileNames => new[] { Constants.UpdaterExe, Constants.UninstallerExe, Constants.ServiceExe };
  }
}
