/*
 * Installer step that copies the temporary config file into the install directory under the
 * Constants.Config name. A validator first checks that the temporary file exists. The source path
 * is turned into a one-entry source-to-destination map for FileHelper.CopyMappedFilePaths.
 * GetMessage names the same two paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bobcat.Shared;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Validation;


namespace Bobcat.Installer.Operations
{
  public class CopyConfigFileOperation<TState> : Operation<TState> where TState : States.InstallerState
  {
    protected override IEnumerable<IStateValidator<TState>> Validators
    {
      get { return _validators; }
    }

    /// <summary>
    /// Static, so each closed TState type shares one validator array.
    /// </summary>
    private static IStateValidator<TState>[] _validators =
    {
      new FilesExistStateValidator<TState>(st => st.GetTempConfigFilePath())
    };

    public override TState Consume(TState state)
    {
      FileHelper.CopyMappedFilePaths(_GetMappedConfigFile(state));
      return state;
    }

    public override string GetMessage(TState state)
    {
      return $"Copying the file from {state.GetTempConfigFilePath()} to {_GetDestPath(state)}";
    }

    private static IEnumerable<string> _GetConfigPath(TState state)
    {
      return new[]
             {
                 state.GetTempConfigFilePath()
             };
    }

    private static IDictionary<string, string> _GetMappedConfigFile(TState state)
    {
      // Every source maps to the same destination, so more than one source would overwrite it;
      // ToDictionary throws on duplicate sources.
      return _GetConfigPath(state).ToDictionary(file => file, file => _GetDestPath(state));
    }

    private static string _GetDestPath(TState state)
    {
      return Path.Combine(state.GetInstallDirPath(), Constants.Config);
    }
  }
}
