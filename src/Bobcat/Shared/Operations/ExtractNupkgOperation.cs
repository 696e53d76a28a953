/*
 * Base for operations that unpack a NuGet package file into a directory, where subclasses supply
 * only the package path and the destination path. Consume is sealed, so every subclass extracts
 * the same way and reports failures the same way.
 */
using System;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Exceptions;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Operations
{
    public abstract class ExtractNupkgOperation<TState> : Operation<TState>
        where TState : State
    {
        #region Methods

        public sealed override TState Consume(TState state)
        {
            try
            {
                NupkgHelper.Extract(GetNupkgFilePath(state), GetDestinationDirPath(state));
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as ExtractNupkgOperationException, with both paths in
                // its message and the original exception kept as the inner one.
                throw new ExtractNupkgOperationException(_GetErrorMessage(state), ex);
            }

            // Returns the same state object it received.
            return state;
        }

        public override string GetMessage(TState state)
        {
            return $"Unzipping {GetNupkgFilePath(state)} to {GetDestinationDirPath(state)}";
        }

        private string _GetErrorMessage(TState state)
        {
            return $"An error occured while extracting {GetNupkgFilePath(state)} to {GetDestinationDirPath(state)}";
        }

        #endregion

        #region Funcs

        protected abstract string GetNupkgFilePath(TState state);

        protected abstract string GetDestinationDirPath(TState state);

        #endregion
    }
}
