/*
 * Passes when every file path taken from the state exists, and on failure lists the files that are
 * missing. Paths come from a single-path delegate, where a null or blank path means no paths, or
 * from a multi-path delegate, where null means no paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Validation
{
    internal class FilesExistStateValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        #region Fields

        private readonly Func<TState, IEnumerable<string>> _getPaths;

        #endregion

        #region Constructors

        public FilesExistStateValidator(Func<TState, string> getPath)
        {
            _getPaths = state => _ToGetPaths(state, getPath);
        }

        public FilesExistStateValidator(Func<TState, IEnumerable<string>> getPaths)
        {
            _getPaths = getPaths ?? _DefaultGetPaths;
        } 

        #endregion

        #region Methods

        /// <summary>
        /// All over no paths is true, so an empty path list passes.
        /// </summary>
        public bool Validate(TState state)
        {
            return _getPaths(state)
                .All(File.Exists);
        }

        public string GetFailureMessage(TState state)
        {
            return _GetFailureMessage(
                _getPaths(state));
        }

        #endregion

        #region Funcs

        /// <summary>
        /// Existence is checked again here, so a file created after Validate ran is left out of the
        /// list.
        /// </summary>
        private static string _GetFailureMessage(IEnumerable<string> paths)
        {
            return StringsHelper.GetList(
                "Unable to find the following files:", 
                paths.Where(path => !File.Exists(path)));
        }

        private static IEnumerable<string> _DefaultGetPaths(TState state)
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// A null delegate is treated as returning an empty string, which IsNullOrWhiteSpace then
        /// turns into no paths.
        /// </summary>
        private static IEnumerable<string> _ToGetPaths(TState state, Func<TState, string> getPath)
        {
            var actualGetPath = getPath ?? (_ => string.Empty);

            var path = actualGetPath(state);

            if (string.IsNullOrWhiteSpace(path))
                return Enumerable.Empty<string>();

            return new[] { path };
        }

        #endregion
    }
}
