/*
 * Unpacks the Bobcat directory entries of the downloaded nupkg at NupkgTempFilePath into
 * RootDirPath by supplying the path, destination and file list to ExtractNupkgFilesOperation. One
 * validator is built on the nupkg path. The other hashes the file with SHA1 and compares the hash
 * with the SHA1 of the latest release. When the process is not elevated, entries whose path
 * contains Constants.ServiceExe are left out.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using NuGet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bobcat.Shared.Updates.Operations
{
    class ExtractBobcatFilesOperation : ExtractNupkgFilesOperation<PerformUpdatesState>
    {
        protected override IEnumerable<IStateValidator<PerformUpdatesState>> Validators
        {
            get { return _validators; }
        }

        static readonly IStateValidator<PerformUpdatesState>[] _validators = {
            new FilesExistStateValidator<PerformUpdatesState>(st => _GetNupkgFilePath(st)),
            new StateValidator<PerformUpdatesState>
                (
                    st => _ChecksumMatches(st, _GetNupkgChecksum(st)),
                    st => _GetChecksumFailureMessage(st)
                ),
        };

        protected override string GetNupkgFilePath(PerformUpdatesState state)
        {
            return _GetNupkgFilePath(state);
        }

        protected override string GetDestinationDirPath(PerformUpdatesState state)
        {
            return state.RootDirPath;
        }

        protected override IEnumerable<IPackageFile> GetNupkgFiles(PerformUpdatesState state)
        {
            // ToArray evaluates the filter, including the elevation check, once at this call, so
            // later enumeration does not read the package again.
            return GetZipPackage(state)
                .GetFiles(Constants.BobcatDirName)
                .Where(file => UacHelper.IsProcessElevated || !file.Path.Contains(Constants.ServiceExe))
                .ToArray();
        }

        protected override ZipPackage GetZipPackage(PerformUpdatesState state)
        {
            return new ZipPackage(_GetNupkgFilePath(state));
        }

        static string _GetNupkgFilePath(PerformUpdatesState state)
        {
            return state.NupkgTempFilePath;
        }

        static string _GetNupkgChecksum(PerformUpdatesState state)
        {
            // The whole temp file is hashed each time the checksum validator is evaluated.
            return Encryption.CalculateSHA1(_GetNupkgFilePath(state));
        }

        static bool _ChecksumMatches(PerformUpdatesState state, string checksum)
        {
            // string.Equals compares ordinally and is case-sensitive, so a digest that differs
            // from Latest.SHA1 only in letter case fails.
            return string.Equals(state.GetReleases().Latest.SHA1, checksum);
        }

        static string _GetChecksumFailureMessage(PerformUpdatesState state)
        {
            return string.Format("Unable to complete update, invalid checksum of {0}", _GetNupkgFilePath(state));
        }
    }
}
