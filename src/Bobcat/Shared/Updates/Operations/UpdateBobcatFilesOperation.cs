/*
 * Replaces installed helper executables with their staged copies, using the (live path, staged
 * path) pairs from the state. It runs only when an update is required. Validators require the
 * staging directory to exist, and each staged file to exist except a staged service executable
 * when the process is not elevated. The move loop never replaces the service executable.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    internal class UpdateBobcatFilesOperation : Operation<BobcatUpdateState>
    {
        private static readonly IStateValidator<BobcatUpdateState>[] _validators = new IStateValidator<BobcatUpdateState>[]
        {
            new DirectoriesExistStateValidator<BobcatUpdateState>(st => st.GetUpdateBobcatDirPath()),
            new FilesExistStateValidator<BobcatUpdateState>(st =>
            {
                var allPairedLocations = st.GetPairedLocations();
                // Builds the list of staged paths that must exist. For example, unelevated with
                // staged [service, uninstaller] gives just [uninstaller], while elevated keeps
                // both.
                return allPairedLocations.Aggregate(new string[]{}, (list, tuple) =>
                    tuple.Item2.Contains(Constants.ServiceExe) && !UacHelper.IsProcessElevated ? list :
                        list.Concat(new[] { tuple.Item2 }).ToArray());
            }),
        };

        protected override IEnumerable<IStateValidator<BobcatUpdateState>> Validators
            => _validators;

        public override bool ShouldBeSkipped(BobcatUpdateState state) => !state.IsUpdateRequired;

        public override BobcatUpdateState Consume(BobcatUpdateState state)
        {
            _UpdateFiles(state.GetPairedLocations());
            return state;
        }

        public override string GetMessage(BobcatUpdateState state)
            => _GetMessageList(state.GetPairedLocations(), tuple => tuple.Item2, tuple => tuple.Item1, "Updating Bobcat File with:");

        private static void _UpdateFiles(IEnumerable<System.Tuple<string, string>> filesToReplace)
        {
            foreach (var tuple in filesToReplace)
            {
                // DO NOT let the service executable replace itself
                if (!tuple.Item1.Contains(Constants.ServiceExe))
                {
                    // Item2 is the staged source and Item1 the live destination, so the staged
                    // file is moved into place and no longer exists in the staging directory.
                    _MoveAndReplace(tuple.Item2, tuple.Item1);
                }
            }
        }

        private static void _MoveAndReplace(string source, string dest)
        {
            // File.Move throws when the destination exists, so the old file is deleted first.
            if (File.Exists(dest)) File.Delete(dest);
            File.Move(source, dest);
        }

        private static string _GetMessageList(IEnumerable<System.Tuple<string, string>> tuples, System.Func<System.Tuple<string, string>, string> keySelector, System.Func<System.Tuple<string, string>, string> valueSelector, string summary)
        {
            // ToDictionary throws on a duplicate key. The keys are staged paths, which stay
            // distinct as long as the executable names differ. The message maps each staged file
            // to its live path.
            var dict = tuples.ToDictionary(keySelector, valueSelector);
            return StringsHelper.GetList(summary, dict);
        }
    }
}
