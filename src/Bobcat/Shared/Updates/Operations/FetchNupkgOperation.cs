/*
 * Fetches the package from a source that may be a local path or a remote location. The package is
 * written to the temporary package path, which the copy, verify and extract operations in this
 * document read. The destination is then recorded as a temporary path.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.Helpers;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    internal class FetchNupkgOperation : Operation<PerformUpdatesState>
    {
        private static readonly IStateValidator<PerformUpdatesState>[] _validators = new IStateValidator<PerformUpdatesState>[]
        {
            new LocalOrRemoteLocationStateValidator<PerformUpdatesState>(st => _GetNupkgSourceLocation(st)),
        };

        protected override IEnumerable<IStateValidator<PerformUpdatesState>> Validators
            => _validators;

        public override PerformUpdatesState Consume(PerformUpdatesState state)
        {
            var dest = _GetNupkgFilePath(state);
            LocalOrRemoteFileHelper.DownloadOrCopy(_GetNupkgSourceLocation(state), dest);
            // The destination is added to TempPaths only after DownloadOrCopy returns, so a fetch
            // that throws does not record it.
            state.TempPaths.Add(dest);
            return state;
        }

        public override string GetMessage(PerformUpdatesState state)
            => $"Fetching nupkg file from {_GetNupkgSourceLocation(state)} to {_GetNupkgFilePath(state)}";

        private static string _GetNupkgSourceLocation(PerformUpdatesState state) => state.NupkgSourceLocation;
        private static string _GetNupkgFilePath(PerformUpdatesState state) => state.NupkgTempFilePath;
    }
}
