/*
 * Copies the fetched package from its temporary path to its final package path, overwriting any
 * file already there. The validator requires the temporary file to exist, and the temporary copy
 * is left in place.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.IO;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    internal class CopyNupkgToInstallDirOperation : Operation<PerformUpdatesState>
    {
        private static readonly IStateValidator<PerformUpdatesState>[] _validators = new IStateValidator<PerformUpdatesState>[]
        {
            new FilesExistStateValidator<PerformUpdatesState>(st => _GetSourceFilePath(st)),
        };

        protected override IEnumerable<IStateValidator<PerformUpdatesState>> Validators
            => _validators;

        public override PerformUpdatesState Consume(PerformUpdatesState state)
        {
            // Passing true for overwrite keeps File.Copy from throwing when a package with the
            // same destination path already exists, for example on a repeated run.
            File.Copy(_GetSourceFilePath(state), _GetDestinationFilePath(state), true);
            return state;
        }

        public override string GetMessage(PerformUpdatesState state)
            => $"Copying {_GetSourceFilePath(state)} to {_GetDestinationFilePath(state)}";

        private static string _GetSourceFilePath(PerformUpdatesState state) => state.NupkgTempFilePath;
        private static string _GetDestinationFilePath(PerformUpdatesState state) => state.NupkgFilePath;
    }
}
