/*
 * Machine-wide installer state that also locates the installed service executable: the product
 * name followed by Constants.ServiceExe, inside the install directory.
 */
using Bobcat.Installer.Layouts;
using Bobcat.Shared;
using System.IO;


namespace Bobcat.Installer.States
{
  public class MachineInstallerState : InstallerState
  {
    public MachineInstallerState(IInstallerLayout installerLayout) : base(installerLayout) {}

    public string GetInstalledServiceFilePath()
    {
      var installedServiceExe = GetProduct() + Constants.ServiceExe;
      return Path.Combine(GetInstallDirPath(), installedServiceExe);
    }
  }
}
