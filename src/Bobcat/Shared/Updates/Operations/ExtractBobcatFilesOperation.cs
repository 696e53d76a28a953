/*
 * Extracts the files under the Bobcat folder of the fetched package into the root directory. The
 * shared nupkg extraction base asks this class for the package path, the destination and the file
 * list. Its validators require the package to exist and its SHA1 to equal the one listed for the
 * latest release. The service executable is left out unless the process runs elevated.
 */
using System;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using NuGet;
using System.Collections.Generic;
using System.Linq;

namespace Bobcat.Shared.Updates.Operations
{
    internal class ExtractBobcatFilesOperation : ExtractNupkgFilesOperation<PerformUpdatesState>
    {
        private static readonly IStateValidator<PerformUpdatesState>[] _validators = new IStateValidator<PerformUpdatesState>[]
        {
            new FilesExistStateValidator<PerformUpdatesState>(st => _GetNupkgFilePath(st)),
            new StateValidator<PerformUpdatesState>(st => _ChecksumMatches(st, _GetNupkgChecksum(st)), _GetChecksumFailureMessage),
        };

        protected override IEnumerable<IStateValidator<PerformUpdatesState>> Validators
            => _validators;

        protected override string GetNupkgFilePath(PerformUpdatesState state) => _GetNupkgFilePath(state);

        protected override string GetDestinationDirPath(PerformUpdatesState state) => state.RootDirPath;

        protected override IEnumerable<IPackageFile> GetNupkgFiles(PerformUpdatesState state)
        {
            var allFiles = GetZipPackage(state).GetFiles(Constants.BobcatDirName);
            // When elevated, every file is kept; otherwise any file whose path contains the
            // service executable name is dropped.
            var filesToExtract = allFiles.Where(file => UacHelper.IsProcessElevated || !file.Path.Contains(Constants.ServiceExe));

            // ToArray runs the query once here, so the elevation check is made at this point and
            // not each time the caller enumerates.
            return filesToExtract.ToArray();
        }

        protected override ZipPackage GetZipPackage(PerformUpdatesState state) => new ZipPackage(_GetNupkgFilePath(state));

        private static string _GetNupkgFilePath(PerformUpdatesState state) => state.NupkgTempFilePath;
        /// <summary>
        /// Hashes the whole file each time the validator runs.
        /// </summary>
        private static string _GetNupkgChecksum(PerformUpdatesState state) => Encryption.CalculateSHA1(_GetNupkgFilePath(state));

        /// <summary>
        /// string.Equals is ordinal and case-sensitive, so a hash that differs from the release
        /// entry only in letter case fails the check.
        /// </summary>
        private static bool _ChecksumMatches(PerformUpdatesState state, string checksum)
            => string.Equals(state.GetReleases().Latest.SHA1, checksum);

        private static string _GetChecksumFailureMessage(PerformUpdatesState state)
            => $"Unable to complete update, invalid checksum of {_GetNupkgFilePath(state)}";
    }
}
