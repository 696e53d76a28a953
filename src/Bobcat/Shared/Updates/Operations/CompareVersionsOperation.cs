/*
 * Decides whether updates are available by comparing the application directories found under the
 * root against the release list held by the state. Its only validator requires the releases file
 * to exist, which is the file FetchReleasesOperation in this document writes. The result is stored
 * on the shared state's UpdatesAvailable flag.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    internal class CompareVersionsOperation : Operation<CheckForUpdatesState>
    {
        private static readonly IStateValidator<CheckForUpdatesState>[] _validators = new IStateValidator<CheckForUpdatesState>[]
        {
            new FilesExistStateValidator<CheckForUpdatesState>(st => _GetReleasesFilePath(st)),
        };

        protected override IEnumerable<IStateValidator<CheckForUpdatesState>> Validators
            => _validators;

        public override CheckForUpdatesState Consume(CheckForUpdatesState state)
        {
            // The checker gets the app directories under the root and the releases from the state;
            // the comparison itself is done by the checker.
            var updateStatusChecker = new AppDirsAndReleasesUpdateStatusChecker(_GetAppDirs(state), _GetReleases(state));
            state.UpdatesAvailable = updateStatusChecker.GetUpdatesAvailable();
            return state;
        }

        public override string GetMessage(CheckForUpdatesState state)
            => "Comparing versions to determine if any updates are available";

        private static IEnumerable<string> _GetAppDirs(CheckForUpdatesState state) => Bobcat.Shared.Helpers.VersionHelper.GetAppDirs(state.RootDirPath);
        private static Models.Releases _GetReleases(CheckForUpdatesState state) => state.GetReleases();

        private static string _GetReleasesFilePath(CheckForUpdatesState state) => state.ReleasesFilePath;
    }
}
