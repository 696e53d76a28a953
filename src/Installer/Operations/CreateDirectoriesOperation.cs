/*
 * Creates the install folder, its packages folder and the app-<version> folder, the same list that
 * GetMessage logs.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using System.Collections.Generic;
using System.IO;


namespace Bobcat.Installer.Operations
{
  /// <summary>
  /// Creates the install, packages and app version folders that the later steps copy into.
  /// </summary>
  public class CreateDirectoriesOperation<TState> : Operation<TState> where TState : States.InstallerState
  {
    public override TState Consume(TState state)
    {
      foreach (var dirPath in _GetDirPaths(state))
      {
        // CreateDirectory also creates missing parents and does nothing for a folder that already
        // exists, so running this step again is harmless.
        Directory.CreateDirectory(dirPath);
      }
      return state;
    }

    public override string GetMessage(TState state)
    {
      return StringsHelper.GetList("Creating the following directories:", _GetDirPaths(state));
    }

    private static IEnumerable<string> _GetDirPaths(TState state)
    {
      // The version comes from the package name: Foo.1.2.0.full.nupkg gives app-1.2.0.
      return new[]
             {
                 state.GetInstallDirPath(),
                 state.GetInstallPkgDirPath(),
                 state.GetAppVersionFolderPath()
             };
    }
  }
}
