/*
 * Checks for an existing installation and shows an error window if one is found. Otherwise it
 * shows the splash window, runs the machine-wide installer when the process is elevated or the
 * per-user one when it is not, and exits with code 0.
 */
using Bobcat.Installer.Operators;
using Bobcat.Installer.States;
using Bobcat.Shared;
using Bobcat.Shared.Helpers;
using System;


namespace Bobcat.Installer
{
  internal class Program
  {
    [STAThread]
    private static void Main(string[] args)
    {
      try
      {
        var state = new CheckInstallationOperator().Operate();
        if (!string.IsNullOrWhiteSpace(state.InstalledDirPath))
        {
          Installation.ShowErrorWindow(state);
        }
        else
        {
          Installation.ShowInstallationWindow();
          if (UacHelper.IsProcessElevated)
          {
            new MachineInstallerOperator().Operate();
          }
          else
          {
            new LocalInstallerOperator().Operate();
          }
          // An explicit exit is needed to end the splash window's thread, which would otherwise
          // keep the process alive.
          Environment.Exit(0);
        }
      }
      catch (Exception exception)
      {
        BugsnagHelper.Error(exception);
        // A failed install ends the splash window's thread too, and reports the failure.
        Environment.Exit(1);
      }
    }
  }
}
