/*
 * Downloads or copies the nupkg from NupkgSourceLocation to NupkgTempFilePath. The copy, checksum
 * and extract steps later read that temp file. The location validator is built on the source only,
 * so the destination path is not checked here.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.Helpers;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    class FetchNupkgOperation : Operation<PerformUpdatesState>
    {
        protected override IEnumerable<IStateValidator<PerformUpdatesState>> Validators
        {
            get { return _validators; }
        }

        static readonly IStateValidator<PerformUpdatesState>[] _validators = {
            new LocalOrRemoteLocationStateValidator<PerformUpdatesState>(st => _GetNupkgSourceLocation(st)),
        };

        public override PerformUpdatesState Consume(PerformUpdatesState state)
        {
            var destinationFile = _GetNupkgFilePath(state);
            LocalOrRemoteFileHelper.DownloadOrCopy(_GetNupkgSourceLocation(state), destinationFile);
            // The path is added to TempPaths only after DownloadOrCopy returns, so nothing is
            // recorded if the transfer throws.
            state.TempPaths.Add(destinationFile);

            return state;
        }

        public override string GetMessage(PerformUpdatesState state)
        {
            return string.Format("Fetching nupkg file from {0} to {1}", _GetNupkgSourceLocation(state), _GetNupkgFilePath(state));
        }

        static string _GetNupkgSourceLocation(PerformUpdatesState state)
        {
            return state.NupkgSourceLocation;
        }

        static string _GetNupkgFilePath(PerformUpdatesState state)
        {
            return state.NupkgTempFilePath;
        }
    }
}
