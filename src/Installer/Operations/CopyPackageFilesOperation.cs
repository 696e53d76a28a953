/*
 * Copies the single full package found in the installer's folder into <install>\packages, keeping
 * its file name.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Validation;
using System.Collections.Generic;


namespace Bobcat.Installer.Operations
{
  /// <summary>
  /// Copies the installer's package into the install folder's packages folder.
  /// </summary>
  public class CopyPackageFilesOperation<TState> : Operation<TState> where TState : States.InstallerState
  {
    protected override IEnumerable<IStateValidator<TState>> Validators
    {
      get { return _validators; }
    }

    /// <summary>
    /// The validator requires the source package to exist. The keys are the installer-side paths
    /// and the values are the destinations in the packages folder.
    /// </summary>
    private static readonly IStateValidator<TState>[] _validators =
    {
      new FilesExistStateValidator<TState>(st => st.GetMappedPkgFilePaths().Keys)
    };

    public override TState Consume(TState state)
    {
      FileHelper.CopyMappedFilePaths(state.GetMappedPkgFilePaths());
      return state;
    }

    public override string GetMessage(TState state)
    {
      return StringsHelper.GetList("Copying the following package files:", state.GetMappedPkgFilePaths());
    }
  }
}
