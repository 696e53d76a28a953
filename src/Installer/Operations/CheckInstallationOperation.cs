/*
 * Searches the state's potential install folders in order, records the first match and sets
 * Installed from whether one was found.
 */
using Bobcat.Installer.States;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Validation;
using System.Linq;


namespace Bobcat.Installer.Operations
{
  /// <summary>
  /// Finds the first potential install folder that holds an earlier install.
  /// </summary>
  public class CheckInstallationOperation : Operation<CheckInstallationState>
  {
    public override CheckInstallationState Consume(CheckInstallationState state)
    {
      // A validator is built for each candidate so it checks only that path. The first path it
      // accepts wins; if none is accepted, InstalledDirPath stays null and Installed is false.
      state.InstalledDirPath = state.GetPotentialInstallPaths()
          .FirstOrDefault(dirPath => new DirectoriesAreEmptyValidator<CheckInstallationState>(st => dirPath).Validate(state));
      state.Installed = state.InstalledDirPath != null;
      return state;
    }

    public override string GetMessage(CheckInstallationState state)
    {
      return StringsHelper.GetList("Looking for an earlier install in:", state.GetPotentialInstallPaths());
    }
  }
}
