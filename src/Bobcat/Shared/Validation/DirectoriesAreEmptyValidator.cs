/*
 * Looks for directories from the state that hold files, and passes only when at least one of them
 * already contains every name in _bobcatExecutables. Paths come from a single-path delegate or a
 * multi-path delegate. Missing directories are ignored, and a directory holding only
 * subdirectories counts as empty because only its top-level files are listed. The failure message
 * lists the directories that held files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Validation
{
    internal class DirectoriesAreEmptyValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        #region Fields

        /// <summary>
        /// A directory counts only if it holds both of these names.
        /// </summary>
        private static readonly IEnumerable<string> _bobcatExecutables = 
            new[] { Constants.UninstallerExe, Constants.Config };
        
        private readonly Func<TState, IEnumerable<string>> _getPaths; 

        #endregion

        #region Constructors

        public DirectoriesAreEmptyValidator(Func<TState, string> getPath)
        {
            // A null or blank single path becomes an empty path list.
            _getPaths = state => _ToGetPaths(state, getPath);
        }

        public DirectoriesAreEmptyValidator(Func<TState, IEnumerable<string>> getPaths)
        {
            // A null delegate falls back to no paths, which makes Validate return false.
            _getPaths = getPaths ?? _DefaultGetPaths;
        } 

        #endregion

        #region Methods

        public bool Validate(TState state)
        {
            var nonEmptyDirectories = _GetNonEmptyDirectories(_getPaths(state));
            
            // With no existing directory that holds files, the check fails.
            if(!nonEmptyDirectories.Any())
                return false;
            
            return nonEmptyDirectories
                .Any(dirPath => _CheckForExistingBobcatExecutables(Directory.GetFiles(dirPath)));
        }

        private bool _CheckForExistingBobcatExecutables(IEnumerable<string> filePaths)
        {
            // Every name must match some file path, and matching is by substring; for example, a
            // path ending in \app\tool.exe matches the name tool.exe.
            return _bobcatExecutables
                .All(fileName => filePaths.Contains(fileName, new FilePathNameComparer()));
        }

        private IEnumerable<string> _GetNonEmptyDirectories(IEnumerable<string> dirPaths)
        {
            return dirPaths
                .Where(Directory.Exists)
                .Aggregate(Enumerable.Empty<string>(), _CheckIfDirectoryIsEmpty);
        }

        /// <summary>
        /// Aggregate step that appends dirPath only when it has top-level files, keeping the input
        /// order.
        /// </summary>
        private IEnumerable<string> _CheckIfDirectoryIsEmpty(IEnumerable<string> dirList, string dirPath)
        {
            return Directory.GetFiles(dirPath).Any() 
                ? dirList.Concat(new [] {dirPath})
                : dirList;
        }

        /// <summary>
        /// Recomputes the directory list from the file system, so the result can differ from what
        /// Validate saw.
        /// </summary>
        public string GetFailureMessage(TState state)
        {
            return _GetFailureMessage(
                _GetNonEmptyDirectories(_getPaths(state)));
        }

        #endregion

        #region Funcs

        private static string _GetFailureMessage(IEnumerable<string> paths)
        {
            return StringsHelper.GetList("The following directories were not empty:", paths);
        }

        private static IEnumerable<string> _DefaultGetPaths(TState state)
        {
            return Enumerable.Empty<string>();
        }

        private static IEnumerable<string> _ToGetPaths(TState state, Func<TState, string> getPath)
        {
            var actualGetPath = getPath ?? (_  => string.Empty);

            var path = actualGetPath(state);

            if (string.IsNullOrWhiteSpace(path))
                return Enumerable.Empty<string>();

            return new[] {path};
        } 

        #endregion
    }

    /// <summary>
    /// Equals is true when x contains y; Enumerable.Contains passes the file path as x and the
    /// sought name as y.
    /// </summary>
    internal class FilePathNameComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return x.Contains(y);
        }

        public int GetHashCode(string str)
        {
            return str?.GetHashCode() ?? 0;
        }
    }
}
