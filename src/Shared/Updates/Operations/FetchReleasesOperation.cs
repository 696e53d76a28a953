/*
 * Reads a Releases object from ReleasesSourceLocation and writes it as JSON to ReleasesFilePath,
 * the path CompareVersionsOperation validates. Because the source is deserialized into Releases
 * first, the file on disk is a re-serialization and not a byte copy of the source.
 */
using Bobcat.Shared.Models;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.Helpers;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    class FetchReleasesOperation : Operation<CheckForUpdatesState>
    {
        protected override IEnumerable<IStateValidator<CheckForUpdatesState>> Validators
        {
            get { return _validators; }
        }

        static readonly IStateValidator<CheckForUpdatesState>[] _validators = {
            new LocalOrRemoteLocationStateValidator<CheckForUpdatesState>(st => _GetReleasesSourceLocation(st)),
        };

        public override CheckForUpdatesState Consume(CheckForUpdatesState state)
        {
            var destinationFile = _GetReleasesFilePath(state);
            // The file is written before its path goes into TempPaths, so a failed fetch or write
            // leaves nothing recorded.
            LocalOrRemoteFileHelper.Get<Releases>(_GetReleasesSourceLocation(state)).WriteToJsonFile(destinationFile);
            state.TempPaths.Add(destinationFile);

            return state;
        }

        public override string GetMessage(CheckForUpdatesState state)
        {
            return string.Format("Fetching releases from {0} to {1}", _GetReleasesSourceLocation(state), _GetReleasesFilePath(state));
        }

        static string _GetReleasesFilePath(CheckForUpdatesState state)
        {
            return state.ReleasesFilePath;
        }

        static string _GetReleasesSourceLocation(CheckForUpdatesState state)
        {
            return state.ReleasesSourceLocation;
        }
    }
}
