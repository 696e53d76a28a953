/*
 * Copies each exe from the installer's folder into the install folder under the product's name, so
 * Updater.exe becomes <install>\FooUpdater.exe for product Foo.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Validation;
using System.Collections.Generic;


namespace Bobcat.Installer.Operations
{
  /// <summary>
  /// Copies the product's exes from the installer's folder into the install folder, named after the
  /// product.
  /// </summary>
  public class CopyExeFilesOperation<TState> : Operation<TState> where TState : States.InstallerState
  {
    protected override IEnumerable<IStateValidator<TState>> Validators
    {
      get { return _validators; }
    }

    /// <summary>
    /// The array is static, so one validator array is shared by every instance for a given TState.
    /// It requires every source exe to exist.
    /// </summary>
    private static readonly IStateValidator<TState>[] _validators =
    {
      new FilesExistStateValidator<TState>(st => st.GetMappedExeFilePaths().Keys)
    };

    public override TState Consume(TState state)
    {
      FileHelper.CopyMappedFilePaths(state.GetMappedExeFilePaths());
      return state;
    }

    public override string GetMessage(TState state)
    {
      return StringsHelper.GetList("Copying the following executable files:", state.GetMappedExeFilePaths());
    }
  }
}
