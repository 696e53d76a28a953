/*
 * Fits the shared nupkg extraction step to installer states. The package path comes from the
 * state, and a validator checks that the file exists. The package is extracted into the app
 * version folder.
 */
using Bobcat.Installer.States;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Validation;
using System.Collections.Generic;


namespace Bobcat.Installer.Operations
{
  public class ExtractNupkgOperation<TState> : Shared.Operations.ExtractNupkgOperation<TState> where TState : InstallerState
  {
    protected override IEnumerable<IStateValidator<TState>> Validators
    {
      get
      {
        return _validators;
      }
    }

    private static readonly IStateValidator<TState>[] _validators =
    {
      new FilesExistStateValidator<TState>(st => st.GetNupkgFilePath())
    };

    protected override string GetNupkgFilePath(TState state)
    {
      return state.GetNupkgFilePath();
    }

    /// <summary>
    /// The folder is derived from the company and product in the temporary config.
    /// </summary>
    protected override string GetDestinationDirPath(TState state)
    {
      return state.GetAppVersionFolderPath();
    }
  }
}
