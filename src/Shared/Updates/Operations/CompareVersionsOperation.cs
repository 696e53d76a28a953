/*
 * Sets CheckForUpdatesState.UpdatesAvailable by passing AppDirsAndReleasesUpdateStatusChecker the
 * app directories that VersionHelper finds under RootDirPath and the releases from
 * state.GetReleases(). The one validator is built on ReleasesFilePath. FetchReleasesOperation
 * writes the releases JSON to that same path, so the fetch has to run before this comparison.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Models;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    class CompareVersionsOperation : Operation<CheckForUpdatesState>
    {
        protected override IEnumerable<IStateValidator<CheckForUpdatesState>> Validators
        {
            get { return _validators; }
        }

        public override CheckForUpdatesState Consume(CheckForUpdatesState state)
        {
            // Both inputs are read fresh on each call, and the checker's answer overwrites
            // whatever UpdatesAvailable held before.
            var updateStatusChecker = new AppDirsAndReleasesUpdateStatusChecker(_GetAppDirs(state), _GetReleases(state));
            state.UpdatesAvailable = updateStatusChecker.GetUpdatesAvailable();

            return state;
        }

        public override string GetMessage(CheckForUpdatesState state)
        {
            return "Comparing versions to determine if any updates are available";
        }

        static IEnumerable<string> _GetAppDirs(CheckForUpdatesState state)
        {
            return VersionHelper.GetAppDirs(state.RootDirPath);
        }

        static Releases _GetReleases(CheckForUpdatesState state)
        {
            return state.GetReleases();
        }

        /// <summary>
        /// The array is static and shared by every instance, because the path is taken from
        /// whichever state is passed in.
        /// </summary>
        static readonly IStateValidator<CheckForUpdatesState>[] _validators = {
            new FilesExistStateValidator<CheckForUpdatesState>(st => _GetReleasesFilePath(st)),
        };

        static string _GetReleasesFilePath(CheckForUpdatesState state)
        {
            return state.ReleasesFilePath;
        }
    }
}
