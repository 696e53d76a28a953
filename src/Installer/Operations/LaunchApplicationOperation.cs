/*
 * Builds the app path from the app version folder and the config's app name. The validator and
 * Consume use the same path, so a missing exe fails validation.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Validation;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;


namespace Bobcat.Installer.Operations
{
  /// <summary>
  /// Starts the app named by the config from the new version folder, without waiting for it.
  /// </summary>
  public class LaunchApplicationOperation<TState> : Operation<TState> where TState : States.InstallerState
  {
    protected override IEnumerable<IStateValidator<TState>> Validators
    {
      get { return _validators; }
    }

    private static readonly IStateValidator<TState>[] _validators =
    {
      new FilesExistStateValidator<TState>(st => _GetAppFilePath(st))
    };

    public override TState Consume(TState state)
    {
      var appFilePath = _GetAppFilePath(state);
      // The working folder is the app's own, so relative paths the app uses resolve there. The
      // process handle is disposed at once, which leaves the app running; the null-conditional
      // covers a Start that returns null.
      Process.Start(new ProcessStartInfo(appFilePath) { WorkingDirectory = Path.GetDirectoryName(appFilePath), UseShellExecute = false })?.Dispose();
      return state;
    }

    public override string GetMessage(TState state)
    {
      return $"Launching {_GetAppFilePath(state)}";
    }

    private static string _GetAppFilePath(TState state)
    {
      return Path.Combine(state.GetAppVersionFolderPath(), state.GetAppName());
    }
  }
}
