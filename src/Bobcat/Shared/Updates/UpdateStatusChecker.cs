/*
 * Decides whether an update is available by comparing an installed version with a latest version,
 * each pulled from an input by a subclass. One subclass reads assembly versions from two file
 * paths. The other takes the highest version among app directories and compares it with the latest
 * entry of a Releases object. The base rule is that a null latest version means no update. A null
 * installed version with a known latest means an update. Otherwise there is an update only when
 * latest is strictly greater.
 */
using System.Collections.Generic;
using System.IO;
using Bobcat.Shared.Helpers;
using System.Linq;
using System.Reflection;
using System;
using Bobcat.Shared.Models;

namespace Bobcat.Shared.Updates
{
    internal abstract class UpdateStatusChecker<TInstalled, TLatest>
    {
        private readonly TInstalled _installed;
        private readonly TLatest _latest;

        protected abstract Version _GetInstalledVersion(TInstalled installed);
        protected abstract Version _GetLatestVersion(TLatest latest);

        protected UpdateStatusChecker(TInstalled installed, TLatest latest)
        {
            _installed = installed;
            _latest = latest;
        }

        protected TInstalled _Installed { get { return _installed; } }
        protected TLatest _Latest { get { return _latest; } }

        public virtual bool GetUpdatesAvailable()
        {
            var latestVersion = _GetLatestVersion(_Latest);
            var installedVersion = _GetInstalledVersion(_Installed);

            // Example: installed null and latest 1.0 gives true.
            if (installedVersion == null && latestVersion != null) { return true; }

            // Example: 1.2 against 1.2 gives false; installed 1.2 and latest 1.3 gives true.
            return installedVersion != null && latestVersion != null && latestVersion > installedVersion;
        }
    }

    internal class AssemblyFilePathUpdateStatusChecker : UpdateStatusChecker<string, string>
    {
        public AssemblyFilePathUpdateStatusChecker(string installedFilePath, string latestFilePath)
            : base(installedFilePath, latestFilePath)
        {
        }

        /// <summary>
        /// A missing installed file counts as version 0.0, so any readable latest assembly with a
        /// higher version is reported as an update.
        /// </summary>
        protected override Version _GetInstalledVersion(string filePath) { return _GetVersion(filePath, defaultValue: new Version()); }
        /// <summary>
        /// A missing latest file gives null, which the base rule treats as no update.
        /// </summary>
        protected override Version _GetLatestVersion(string filePath) { return _GetVersion(filePath, defaultValue: null); }

        static Version _GetVersion(string filePath, Version defaultValue)
        {
            if (!File.Exists(filePath)) { return defaultValue; }

            // Reads only the assembly name; a file that is not a .NET assembly throws here rather
            // than returning the default.
            var assemblyName = AssemblyName.GetAssemblyName(filePath);

            return assemblyName == null ? null : assemblyName.Version;
        }
    }

    internal class AppDirsAndReleasesUpdateStatusChecker : UpdateStatusChecker<IEnumerable<string>, Releases>
    {
        public AppDirsAndReleasesUpdateStatusChecker(IEnumerable<string> appDirPaths, Releases releases)
            : base(appDirPaths, releases)
        {
        }

        protected override Version _GetInstalledVersion(IEnumerable<string> appDirPaths)
        {
            // No app directories counts as 0.0 installed.
            if (!appDirPaths.Any()) { return new Version(); }

            // Each directory is turned into a version, and the highest wins; for example,
            // directories for 1.0.0 and 1.2.0 give 1.2.0.
            return appDirPaths
                .Select(VersionHelper.FromAppDir)
                .OrderByDescending(v => v)
                .First();
        }

        protected override Version _GetLatestVersion(Releases releases)
        {
            // Without releases or a latest entry there is nothing to compare against, so the
            // result is no update.
            if (releases == null || releases.Latest == null) { return null; }

            return releases.Latest.Version;
        }
    }
}
