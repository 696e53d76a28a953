/*
 * Registers the installed service exe with sc.exe under a sanitized product name, set to start
 * automatically. RunServiceControl runs sc.exe with no window, waits, and throws on a non-zero
 * exit; StartServiceOperation reuses it.
 */
using Bobcat.Installer.States;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Validation;
using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace Bobcat.Installer.Operations
{
  /// <summary>
  /// Registers the installed service exe with Windows' service control tool, to start with the
  /// machine.
  /// </summary>
  public class InstallServiceOperation : Operation<MachineInstallerState>
  {
    protected override IEnumerable<IStateValidator<MachineInstallerState>> Validators
    {
      get { return _validators; }
    }

    /// <summary>
    /// The validator requires the service exe at its installed path, so the exes must already be
    /// copied when this runs.
    /// </summary>
    private static readonly IStateValidator<MachineInstallerState>[] _validators =
    {
      new FilesExistStateValidator<MachineInstallerState>(st => st.GetInstalledServiceFilePath())
    };

    public override MachineInstallerState Consume(MachineInstallerState state)
    {
      // sc.exe expects a space after "binPath=" and "start=". The exe path is quoted so that a
      // path under Program Files, which contains a space, stays one argument.
      RunServiceControl($"create {ServiceHelper.GetSanitizedName(state.GetProduct())} binPath= \"{state.GetInstalledServiceFilePath()}\" start= auto");
      return state;
    }

    public override string GetMessage(MachineInstallerState state)
    {
      return $"Installing the service {ServiceHelper.GetSanitizedName(state.GetProduct())} from {state.GetInstalledServiceFilePath()}";
    }

    /// <summary>
    /// Runs sc.exe and waits for it; a non-zero exit code throws.
    /// </summary>
    internal static void RunServiceControl(string arguments)
    {
      var startInfo = new ProcessStartInfo("sc.exe", arguments) { UseShellExecute = false, CreateNoWindow = true };
      using (var process = Process.Start(startInfo))
      {
        // The wait must come first, since ExitCode can only be read after the process exits.
        process.WaitForExit();
        if (process.ExitCode != 0)
        {
          throw new InvalidOperationException($"sc.exe {arguments} exited with {process.ExitCode}");
        }
      }
    }
  }
}
