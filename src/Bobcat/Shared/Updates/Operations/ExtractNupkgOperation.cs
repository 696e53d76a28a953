/*
 * Extracts the fetched package into a directory under the root named after the latest release. It
 * reuses the generic extraction base from Bobcat.Shared.Operations, supplying only the package
 * path, the destination and a check that the package file exists.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.IO;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    internal class ExtractNupkgOperation : Bobcat.Shared.Operations.ExtractNupkgOperation<PerformUpdatesState>
    {
        private static readonly IStateValidator<PerformUpdatesState>[] _validators = new IStateValidator<PerformUpdatesState>[]
        {
            new FilesExistStateValidator<PerformUpdatesState>(st => _GetNupkgFilePath(st)),
        };

        protected override IEnumerable<IStateValidator<PerformUpdatesState>> Validators
            => _validators;

        protected override string GetNupkgFilePath(PerformUpdatesState state) => _GetNupkgFilePath(state);

        /// <summary>
        /// For example, root C:\App with AppDirName "app-2.0" gives C:\App\app-2.0.
        /// </summary>
        protected override string GetDestinationDirPath(PerformUpdatesState state) => Path.Combine(state.RootDirPath, state.GetReleases().Latest.AppDirName);

        private static string _GetNupkgFilePath(PerformUpdatesState state) => state.NupkgTempFilePath;
    }
}
