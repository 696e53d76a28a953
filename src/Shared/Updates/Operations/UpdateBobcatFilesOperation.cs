/*
 * When IsUpdateRequired is true, applies each pair from GetPairedLocations by deleting Item1 and
 * moving Item2 onto it. The Item2 files are therefore consumed by the move.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Models;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Bobcat.Shared.Updates.Operations
{
    class UpdateBobcatFilesOperation : Operation<BobcatUpdateState>
    {
        protected override IEnumerable<IStateValidator<BobcatUpdateState>> Validators
        {
            get { return _validators; }
        }

        /// <summary>
        /// The file validator collects only Item2 paths, dropping those that contain
        /// Constants.ServiceExe when the process is not elevated. Example: for pairs (d1, s1) and
        /// (d2, s2) where only s2 contains it, the list is [s1] when unelevated and [s1, s2] when
        /// elevated.
        /// </summary>
        static readonly IStateValidator<BobcatUpdateState>[] _validators = {
            new DirectoriesExistStateValidator<BobcatUpdateState>(st => st.GetUpdateBobcatDirPath()),
            new FilesExistStateValidator<BobcatUpdateState>(st => st
                .GetPairedLocations()
                .Aggregate(new string[]{}, (list, tuple) => (tuple.Item2.Contains(Constants.ServiceExe) && !UacHelper.IsProcessElevated) ? list : list.Concat(new[]{tuple.Item2}).ToArray())),
        };

        public override bool ShouldBeSkipped(BobcatUpdateState state)
        {
            return !state.IsUpdateRequired;
        }

        public override BobcatUpdateState Consume(BobcatUpdateState state)
        {
            _UpdateFiles(state.GetPairedLocations());

            return state;
        }

        public override string GetMessage(BobcatUpdateState state)
        {
            return _GetMessageList(state.GetPairedLocations(), tuple => tuple.Item2, tuple => tuple.Item1, "Updating Bobcat File with:");
        }

        static void _UpdateFiles(IEnumerable<Tuple<string, string>> filesToReplace)
        {
            foreach (var tuple in filesToReplace)
            {
                // This test checks Item1 and ignores elevation, so a pair whose destination
                // contains Constants.ServiceExe is never moved.
                if (tuple.Item1.Contains(Constants.ServiceExe))
                    continue;

                _MoveAndReplace(tuple.Item2, tuple.Item1);
            }
        }

        static void _MoveAndReplace(string source, string dest)
        {
            // The existing file is deleted first because File.Move throws when the destination
            // already exists.
            if (File.Exists(dest))
            {
                File.Delete(dest);
            }
            File.Move(source, dest);
        }

        static string _GetMessageList(IEnumerable<Tuple<string, string>> tuples, Func<Tuple<string, string>, string> keySelector, Func<Tuple<string, string>, string> valueSelector, string summary)
        {
            // ToDictionary keys on Item2 and throws ArgumentException if two pairs share the same
            // Item2.
            return StringsHelper.GetList(summary, tuples.ToDictionary(keySelector, valueSelector));
        }
    }
}
