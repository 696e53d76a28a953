/*
 * After an update, logs which directory is searched and then alerts the Bobcat-aware executables
 * under the root with the verb "update", without blocking on them. Logging comes first, so the
 * search is recorded even if the alert throws.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Logging;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;

namespace Bobcat.Shared.Updates.Operations
{
    internal class NotifyBobcatAwarePostUpdateOperation : BobcatAwareOperation<PerformUpdatesState>
    {
        public override string GetVerb() => "update";

        public override PerformUpdatesState Consume(PerformUpdatesState state)
        {
            // Log the attempt to find the bobcat-aware executables
            AnytimeLogger.Log(state.LogFilePaths, _GetAnytimeLoggerMessage(state));

            // Notify the bobcat-aware executables that there has been an update.
            BobcatAware.AlertAwareExecutablesNonBlocking(state.RootDirPath, GetVerb());

            return state;
        }

        private static string _GetAnytimeLoggerMessage(PerformUpdatesState state)
        {
            var summary = "Trying to find latest bobatcat aware executables from the following directories:";
            // Only the root directory is listed, matching the single directory passed to
            // AlertAwareExecutablesNonBlocking.
            var appDirs = new[] { state.RootDirPath };

            return StringsHelper.GetList(summary, appDirs);
        }
    }
}
