using Bobcat.Shared;
using System.IO;


namespace Bobcat.Installer.Layouts
{
  /// <summary>
  /// Reads the installer's temp config and names the folders an earlier install would be in.
  /// </summary>
  public class CheckInstallationLayout : ICheckInstallationLayout
  {
    public string GetConfigFilePath() => Path.Combine(InstallerLayout.CurrentDirPath, Constants.Config);

    public string GetSystemLogFilePath(string company, string product) => _local.GetSystemLogFilePath(company, product);

    public string GetLocalInstallDirPath(string company, string product) => _local.GetInstallDirPath(company, product);

    public string GetMachineInstallDirPath(string company, string product) => _machine.GetInstallDirPath(company, product);

    private readonly IInstallerLayout _local = new LocalInstallerLayout();
    private readonly IInstallerLayout _machine = new MachineInstallerLayout();
  }
}
