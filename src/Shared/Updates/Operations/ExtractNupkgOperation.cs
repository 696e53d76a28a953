/*
 * Extracts the nupkg at NupkgTempFilePath into a folder named after the latest release. It reuses
 * ExtractNupkgOperation<T>, supplying only the source path and the destination. The validator is
 * built on the same temp path.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;
using System.IO;

namespace Bobcat.Shared.Updates.Operations
{
    class ExtractNupkgOperation : ExtractNupkgOperation<PerformUpdatesState>
    {
        protected override IEnumerable<IStateValidator<PerformUpdatesState>> Validators
        {
            get { return _validators; }
        }

        static readonly IStateValidator<PerformUpdatesState>[] _validators = {
            new FilesExistStateValidator<PerformUpdatesState>(st => _GetNupkgFilePath(st)),
        };

        protected override string GetNupkgFilePath(PerformUpdatesState state)
        {
            return _GetNupkgFilePath(state);
        }

        protected override string GetDestinationDirPath(PerformUpdatesState state)
        {
            // For a RootDirPath of root and a latest AppDirName of app-2.0, the destination is
            // root\app-2.0. The releases are read again on each call.
            return Path.Combine(state.RootDirPath, state.GetReleases().Latest.AppDirName);
        }

        static string _GetNupkgFilePath(PerformUpdatesState state)
        {
            return state.NupkgTempFilePath;
        }
    }
}
