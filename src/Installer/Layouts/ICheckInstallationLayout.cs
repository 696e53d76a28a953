/*
 * Lets installation checks get the temp config path and both scopes' install and log paths.
 */
namespace Bobcat.Installer.Layouts
{
  public interface ICheckInstallationLayout
  {
    string GetConfigFilePath();

    string GetSystemLogFilePath(string company, string product);

    string GetLocalInstallDirPath(string company, string product);

    string GetMachineInstallDirPath(string company, string product);
  }
}
