/*
 * Base for operations that copy chosen files of a NuGet package into a directory. Consume passes
 * the files from GetNupkgFiles and the target from GetDestinationDirPath to NupkgHelper.Copy, then
 * returns the state it was given.
 */
using System.Collections.Generic;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;
using NuGet;

namespace Bobcat.Shared.Operations
{
    internal abstract class ExtractNupkgFilesOperation<TState> : Operation<TState>
        where TState : State
    {
        #region Methods

        /// <summary>
        /// Exceptions from the copy are not wrapped here and reach the caller as thrown.
        /// </summary>
        public override TState Consume(TState state)
        {
            NupkgHelper.Copy(GetNupkgFiles(state), GetDestinationDirPath(state));

            return state;
        }

        /// <summary>
        /// Reports GetNupkgFilePath, which Consume itself does not read.
        /// </summary>
        public override string GetMessage(TState state)
        {
            return $"Unzipping {GetNupkgFilePath(state)} to {GetDestinationDirPath(state)}";
        }

        #endregion

        #region Funcs

        protected abstract string GetNupkgFilePath(TState state);

        protected abstract string GetDestinationDirPath(TState state);

        protected abstract IEnumerable<IPackageFile> GetNupkgFiles(TState state);

        protected abstract ZipPackage GetZipPackage(TState state);

        #endregion
    }
}
