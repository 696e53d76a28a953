/*
 * Copies the downloaded nupkg from NupkgTempFilePath to NupkgFilePath, replacing any file already
 * there. FetchNupkgOperation writes to that temp path, so this copy belongs after the fetch. The
 * validator is built on the source path, not the destination.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;
using System.IO;

namespace Bobcat.Shared.Updates.Operations
{
    class CopyNupkgToInstallDirOperation : Operation<PerformUpdatesState>
    {
        protected override IEnumerable<IStateValidator<PerformUpdatesState>> Validators
        {
            get { return _validators; }
        }

        static readonly IStateValidator<PerformUpdatesState>[] _validators = {
            new FilesExistStateValidator<PerformUpdatesState>(st => _GetSourceFilePath(st)),
        };

        public override PerformUpdatesState Consume(PerformUpdatesState state)
        {
            // overwrite: true lets File.Copy replace an existing destination file instead of
            // throwing, so a repeated run reuses the same name.
            File.Copy(_GetSourceFilePath(state), _GetDestinationFilePath(state), overwrite: true);

            return state;
        }

        public override string GetMessage(PerformUpdatesState state)
        {
            return string.Format("Copying {0} to {1}", _GetSourceFilePath(state), _GetDestinationFilePath(state));
        }

        static string _GetSourceFilePath(PerformUpdatesState state)
        {
            return state.NupkgTempFilePath;
        }

        static string _GetDestinationFilePath(PerformUpdatesState state)
        {
            return state.NupkgFilePath;
        }
    }
}
