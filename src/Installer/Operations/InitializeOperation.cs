/*
 * Installer step that changes nothing. Its work is its validator, which checks that the temporary
 * config file exists, and its message, which lists the files checked.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Validation;
using System.Collections.Generic;


namespace Bobcat.Installer.Operations
{
  public class InitializeOperation<TState> : Operation<TState> where TState : States.InstallerState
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
      new FilesExistStateValidator<TState>(st => _GetFilePaths(st))
    };

    public override TState Consume(TState state)
    {
      return state;
    }

    public override string GetMessage(TState state)
    {
      return StringsHelper.GetList("Using the following files for initialization:",
          _GetFilePaths(state));
    }

    /// <summary>
    /// The validator and GetMessage both use this, so they always name the same files.
    /// </summary>
    private static IEnumerable<string> _GetFilePaths(TState state)
    {
      return new[]
             {
                 state.GetTempConfigFilePath()
             };
    }
  }
}
