/*
 * Loads the release list from a local or remote source, saves it as JSON at the state's releases
 * file path and records that file as temporary. CompareVersionsOperation reads the same path, and
 * its validator needs the file written here.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.Helpers;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    internal class FetchReleasesOperation : Operation<CheckForUpdatesState>
    {
        private static readonly IStateValidator<CheckForUpdatesState>[] _validators = new IStateValidator<CheckForUpdatesState>[]
        {
            new LocalOrRemoteLocationStateValidator<CheckForUpdatesState>(st => _GetReleasesSourceLocation(st)),
        };

        protected override IEnumerable<IStateValidator<CheckForUpdatesState>> Validators
            => _validators;

        public override CheckForUpdatesState Consume(CheckForUpdatesState state)
        {
            var dest = _GetReleasesFilePath(state);
            // Get deserializes into Models.Releases; WriteToJsonFile then writes that object, so
            // the file on disk follows the model's serialization rather than the source's exact
            // bytes.
            var releases = LocalOrRemoteFileHelper.Get<Models.Releases>(_GetReleasesSourceLocation(state));
            releases.WriteToJsonFile(dest);
            state.TempPaths.Add(dest);
            return state;
        }

        public override string GetMessage(CheckForUpdatesState state)
            => $"Fetching releases from {_GetReleasesSourceLocation(state)} to {_GetReleasesFilePath(state)}";

        private static string _GetReleasesFilePath(CheckForUpdatesState state) => state.ReleasesFilePath;
        private static string _GetReleasesSourceLocation(CheckForUpdatesState state) => state.ReleasesSourceLocation;
    }
}
