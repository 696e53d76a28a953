/*
 * Checks the temporary package file against the SHA1 listed for the latest release. All the work
 * is in the validators: one requires the file to exist, and the other hashes it and compares.
 * Consume returns the state unchanged. ExtractBobcatFilesOperation declares the same two checks.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    internal class VerifyNupkgChecksumOperation : Operation<PerformUpdatesState>
    {
        private static readonly IStateValidator<PerformUpdatesState>[] _validators = new IStateValidator<PerformUpdatesState>[]
        {
            new FilesExistStateValidator<PerformUpdatesState>(st => _GetNupkgFilePath(st)),
            new StateValidator<PerformUpdatesState>(st => _ChecksumMatches(st, _GetNupkgChecksum(st)), _GetChecksumFailureMessage),
        };

        protected override IEnumerable<IStateValidator<PerformUpdatesState>> Validators
            => _validators;

        public override PerformUpdatesState Consume(PerformUpdatesState state)
        {
            return state;
        }

        public override string GetMessage(PerformUpdatesState state)
            => $"Verifying checksum of {_GetNupkgFilePath(state)}";

        private static string _GetNupkgFilePath(PerformUpdatesState state) => state.NupkgTempFilePath;
        /// <summary>
        /// The SHA1 is computed over the whole file on each validation, so a large package is read
        /// in full here.
        /// </summary>
        private static string _GetNupkgChecksum(PerformUpdatesState state) => Encryption.CalculateSHA1(_GetNupkgFilePath(state));

        private static bool _ChecksumMatches(PerformUpdatesState state, string checksum)
            => string.Equals(state.GetReleases().Latest.SHA1, checksum);

        private static string _GetChecksumFailureMessage(PerformUpdatesState state)
            => $"Unable to complete update, invalid checksum of {_GetNupkgFilePath(state)}";
    }
}
