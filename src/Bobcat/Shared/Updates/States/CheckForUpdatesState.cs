/*
 * State for checking updates. It adds the UpdatesAvailable flag and a releases file path that is
 * unique to each instance. That file sits inside the base class's temp directory, which the base
 * constructor already records in TempPaths.
 */
using Bobcat.Shared.Models;
using Bobcat.Shared.Updates.Layouts;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Bobcat.Shared.Updates.States
{
    internal class CheckForUpdatesState : UpdaterState
    {
        #region Injected Dependencies

        public CheckForUpdatesState(IUpdaterLayout layout)
            : base(layout)
        {
            // The base constructor has already run here, so TempDir is set when this builds the
            // path.
            _releasesFilePath = _GetReleasesFilePath(this);
        }

        #endregion

        readonly string _releasesFilePath;

        /// <summary>
        /// Reads the config file again on each access.
        /// </summary>
        public string ReleasesSourceLocation { get { return GetConfig().ReleasesFileSourceLocation; } }
        public override string ReleasesFilePath { get { return _releasesFilePath; } }

        public bool UpdatesAvailable { get; set; }

        public Releases GetReleases() { return Releases.FromJsonFile(ReleasesFilePath); }

        public string GetUpdateBobcatDirPath() { return Layout.GetUpdateBobcatDirPath(); }

        protected override string _GetReleasesFilePath(UpdaterState state) { return _GetReleasesFilePath(state, state.Layout); }

        static string _GetReleasesFilePath(UpdaterState state, IUpdaterLayout layout)
        {
            // Example: <TempDir>\RELEASES.<new guid>.tmp. A fresh GUID is made per call, so the
            // value is fixed only because the constructor stores it once.
            return Path.Combine(state.TempDir, string.Format("RELEASES.{0}.tmp", Guid.NewGuid()));
        }
    }
}
