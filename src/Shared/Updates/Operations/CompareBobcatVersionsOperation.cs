/*
 * Decides whether an update is needed by reading the assembly versions of file pairs from the
 * state and comparing each pair's first file against its second. The validators first require the
 * update folder and the files of each pair to exist. Consume then stores the result in
 * IsUpdateRequired. Pairs whose first path contains the service exe are left out of both steps
 * when the process is not elevated.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Models;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Bobcat.Shared.Updates.Operations
{
    class CompareBobcatVersionsOperation : Operation<BobcatUpdateState>
    {
        protected override IEnumerable<IStateValidator<BobcatUpdateState>> Validators
        {
            get { return _validators; }
        }

        static readonly IStateValidator<BobcatUpdateState>[] _validators = {
            new DirectoriesExistStateValidator<BobcatUpdateState>(st => st.GetUpdateBobcatDirPath()),
            new FilesExistStateValidator<BobcatUpdateState>(st => st
                .GetPairedLocations()
                .Aggregate(new string[]{}, (list, tuple) => (tuple.Item1.Contains(Constants.ServiceExe) && !UacHelper.IsProcessElevated) ? list : list.Concat(new[]{tuple.Item1, tuple.Item2}).ToArray())),
        };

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
            return pairedFiles.Aggregate(new Tuple<string,string>[]{}, (filesToReplace, pair) => 
                ((pair.Item1.Contains(Constants.ServiceExe) && !UacHelper.IsProcessElevated) || _IsGreaterOrEqualVersionThan(pair.Item1, pair.Item2))
                    ? filesToReplace
                    : filesToReplace.Concat(new[] { pair }).ToArray()).Any();
        }

        static string _GetMessageList(IEnumerable<Tuple<string, string>> tuples, Func<Tuple<string, string>, string> keySelector, Func<Tuple<string, string>, string> valueSelector, string summary)
        {
            // ToDictionary throws if two pairs share the same first path.
            return StringsHelper.GetList(summary, tuples.ToDictionary(keySelector, valueSelector));
        }

        static bool _IsGreaterOrEqualVersionThan(string compareFrom, string compareTo)
        {
            var compareFromVersion = _GetExeVersion(compareFrom);
            var compareToVersion = _GetExeVersion(compareTo);

            return compareFromVersion >= compareToVersion;
        }

        static Version _GetExeVersion(string path)
        {
            return AssemblyName.GetAssemblyName(path).Version;
        }
    }
}
