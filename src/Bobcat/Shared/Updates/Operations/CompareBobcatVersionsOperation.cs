/*
 * Sets IsUpdateRequired when, for any pair of paths from the layout's GetPairedLocations, the
 * first assembly has a lower version than the second. Pairs whose first path contains the service
 * exe name are left out unless the process is elevated. The same rule applies in the validators
 * and in the comparison, so skipped pairs are neither checked for existence nor compared. Before
 * Consume, the validators require the update directory and both files of every pair that is
 * considered to exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Info;
using Bobcat.Shared.Models;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;

namespace Bobcat.Shared.Updates.Operations
{
    internal class CompareBobcatVersionsOperation : Operation<BobcatUpdateState>
    {
        /// <summary>
        /// The file validator flattens each considered pair into its two paths; for example, two
        /// pairs give an array of four paths.
        /// </summary>
        private static readonly IStateValidator<BobcatUpdateState>[] _validators = new IStateValidator<BobcatUpdateState>[]
        {
            new DirectoriesExistStateValidator<BobcatUpdateState>(st => st.GetUpdateBobcatDirPath()),
            new FilesExistStateValidator<BobcatUpdateState>(st => st.GetPairedLocations()
                .Aggregate(new string[0], (list, tuple) =>
                    !tuple.Item1.Contains(Constants.ServiceExe) || UacHelper.IsProcessElevated
                        ? list.Concat(new[] { tuple.Item1, tuple.Item2 }).ToArray()
                        : list))
        };

        protected override IEnumerable<IStateValidator<BobcatUpdateState>> Validators { get { return _validators; } }

        public override BobcatUpdateState Consume(BobcatUpdateState state)
        {
            state.IsUpdateRequired = _IsUpdateRequired(state.GetPairedLocations());

            return state;
        }

        public override string GetMessage(BobcatUpdateState state)
        {
            return _GetMessageList(state.GetPairedLocations(), tuple => tuple.Item1, tuple => tuple.Item2, "Comparing Versions between:");
        }

        static bool _IsUpdateRequired(IEnumerable<Tuple<string, string>> pairedFiles)
        {
            return pairedFiles
                .Aggregate(new Tuple<string, string>[0],
                    (filesToReplace, pair) => (!pair.Item1.Contains(Constants.ServiceExe) || UacHelper.IsProcessElevated) && !_IsGreaterOrEqualVersionThan(pair.Item1,
                        pair.Item2)
                        ? filesToReplace.Concat(new[] { pair }).ToArray()
                        : filesToReplace)
                .Any();
        }

        static string _GetMessageList(IEnumerable<Tuple<string, string>> tuples, Func<Tuple<string, string>, string> keySelector,
            Func<Tuple<string, string>, string> valueSelector, string summary)
        {
            // ToDictionary throws on a duplicate first path, so the paired locations must have
            // distinct first items for the message to build.
            return StringsHelper.GetList(summary, tuples.ToDictionary(keySelector, valueSelector));
        }

        static bool _IsGreaterOrEqualVersionThan(string compareFrom, string compareTo)
        {
            return _GetExeVersion(compareFrom) >= _GetExeVersion(compareTo);
        }

        static Version _GetExeVersion(string path)
        {
            // Reads only the assembly name, without loading the file; a file that is not a .NET
            // assembly throws.
            return AssemblyName.GetAssemblyName(path).Version;
        }
    }
}
