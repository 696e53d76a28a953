/*
 * State for applying an update, built from the CheckForUpdatesState of the check that came before.
 * It shares that state's layout and releases file and merges the check's temp paths with its own.
 * Package, app directory and registry locations come from the layout, combined with the latest
 * release read from the releases file. Releases and config are re-read on each access, not cached.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Models;
using System.IO;
using System.Linq;
using System;
using Bobcat.Shared.Updates.Layouts;
using System.Runtime.CompilerServices;

namespace Bobcat.Shared.Updates.States
{
    internal class PerformUpdatesState : UpdaterState
    {
        #region Injected Dependencies

        readonly string _releasesFilePath;

        public PerformUpdatesState(CheckForUpdatesState state)
            : base(state.Layout)
        {
            // The override below returns the given state's ReleasesFilePath, so this reuses the
            // check's file instead of naming a new one.
            _releasesFilePath = _GetReleasesFilePath(state);

            // The base constructor has already added this state's own new TempDir. The check's
            // paths are appended without duplicates, so both temp directories are listed.
            foreach (var path in state.TempPaths)
            {
                if (!TempPaths.Contains(path)) { TempPaths.Add(path); }
            }
        }

        #endregion

        public string PackagesDirPath { get { return Layout.GetPackagesDir(); } }
        /// <summary>
        /// Falls back to an empty string when the releases file gives no data or has no latest
        /// entry.
        /// </summary>
        public string NupkgSourceLocation { get { return GetReleases()?.Latest?.NupkgFileSourceLocation ?? string.Empty; } }
        /// <summary>
        /// Uses the same file name as the installed package path, placed in this state's TempDir.
        /// </summary>
        public string NupkgTempFilePath { get { return Path.Combine(TempDir, Path.GetFileName(NupkgFilePath)); } }
        public string NupkgFilePath { get { return Layout.GetFullNupkgFile(GetProduct(), _GetLatestVersion()); } }
        public override string ReleasesFilePath { get { return _releasesFilePath; } }
        public string LatestIconFilePath { get { return Layout.GetLatestIconFilePath(); } }

        public Releases GetReleases() { return Releases.FromJsonFile(ReleasesFilePath); }
        public string GetUpdateBobcatDirPath() { return Layout.GetUpdateBobcatDirPath(); }
        public string GetLatestAppDirPath() { return Layout.GetLatestAppDirPath(); }

        protected override string _GetReleasesFilePath(UpdaterState state) { return state.ReleasesFilePath; }

        public IRegistryHelper RegistryHelper { get { return Layout.RegistryHelper; } }

        public string GetUninstallRegistryPath()
        {
            var config = GetConfig();
            return Layout.GetUninstallRegistryPath(config.Company, config.Product);
        }

        public string GetVersion() { return _GetLatestVersion().ToString(); }

        /// <summary>
        /// With no latest release this is new Version(), i.e. 0.0, so NupkgFilePath and GetVersion
        /// are still built from "0.0".
        /// </summary>
        Version _GetLatestVersion() { return GetReleases()?.Latest?.Version ?? new Version(); }
    }
}
