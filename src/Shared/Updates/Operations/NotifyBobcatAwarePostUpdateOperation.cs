/*
 * After an update, logs the directory being searched to each path in LogFilePaths. It then calls
 * BobcatAware.AlertAwareExecutablesNonBlocking on RootDirPath with the verb from GetVerb.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Logging;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;

namespace Bobcat.Shared.Updates.Operations
{
    class NotifyBobcatAwarePostUpdateOperation : BobcatAwareOperation<PerformUpdatesState>
    {
        public override string GetVerb()
        {
            return "update";
        }

        public override PerformUpdatesState Consume(PerformUpdatesState state)
        {
            AnytimeLogger.Log(state.LogFilePaths, _GetAnytimeLoggerMessage(state));
            // GetVerb is the single source of this verb string, so an override changes what is
            // passed here.
            BobcatAware.AlertAwareExecutablesNonBlocking(state.RootDirPath, GetVerb());

            return state;
        }

        static string _GetAnytimeLoggerMessage(PerformUpdatesState state)
        {
            return StringsHelper.GetList("Trying to find latest bobatcat aware executables from the following directories:", new[] { state.RootDirPath });
        }
    }
}
