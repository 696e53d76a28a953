/*
 * Deletes the package files in the packages directory that the pruning helper reports as
 * pruneable. GetMessage lists them with GetPruneableNupkgFiles, a separate query from PruneNupkgs.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.Helpers;
using Bobcat.Shared.Updates.States;

namespace Bobcat.Shared.Updates.Operations
{
    internal class PruneNupkgsOperation : Operation<PerformUpdatesState>
    {
        public override PerformUpdatesState Consume(PerformUpdatesState state)
        {
            PruningHelper.PruneNupkgs(state.PackagesDirPath);
            return state;
        }

        public override string GetMessage(PerformUpdatesState state)
        {
            var summary = "Deleting the following files:";
            var list = PruningHelper.GetPruneableNupkgFiles(state.PackagesDirPath);
            return StringsHelper.GetList(summary, list);
        }
    }
}
