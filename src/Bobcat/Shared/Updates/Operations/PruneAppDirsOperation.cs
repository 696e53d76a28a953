/*
 * Deletes the application directories under the root that the pruning helper reports as pruneable.
 * GetMessage builds its list with a separate GetPruneableAppDirs call, so the message reflects the
 * directory at the time it is built.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.Helpers;
using Bobcat.Shared.Updates.States;

namespace Bobcat.Shared.Updates.Operations
{
    internal class PruneAppDirsOperation : Operation<PerformUpdatesState>
    {
        public override PerformUpdatesState Consume(PerformUpdatesState state)
        {
            PruningHelper.PruneAppDirs(state.RootDirPath);
            return state;
        }

        public override string GetMessage(PerformUpdatesState state)
        {
            var summary = "Deleting the following directories:";
            var list = PruningHelper.GetPruneableAppDirs(state.RootDirPath);
            return StringsHelper.GetList(summary, list);
        }
    }
}
