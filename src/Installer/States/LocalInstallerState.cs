/*
 * Installer state that adds nothing to the base; its layout supplies every path.
 */
using Bobcat.Installer.Layouts;


namespace Bobcat.Installer.States
{
  public class LocalInstallerState : InstallerState
  {
    public LocalInstallerState(IInstallerLayout installerLayout) : base(installerLayout) { }
  }
}
