/*
 * Checks directories taken from the state for files named by Constants.UninstallerExe and
 * Constants.Config. Validate returns true only when at least one directory exists, has top-level
 * files, and holds a file matching every such name. With no paths, or only missing or file-less
 * directories, it returns false. GetFailureMessage lists the existing directories that have files.
 * Paths are fetched from the state on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Validation
{
    class DirectoriesAreEmptyValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        private static readonly IEnumerable<string> _bobcatExecutables = new[] {
            Constants.UninstallerExe,
            Constants.Config
        };

        private readonly Func<TState, IEnumerable<string>> _getPaths;

        public DirectoriesAreEmptyValidator(Func<TState, string> getPath)
        {
            // A null or whitespace single path becomes an empty list, and a null getPath acts as
            // if it returned an empty string.
            _getPaths = state => _ToGetPaths(state, getPath);
        }

        public DirectoriesAreEmptyValidator(Func<TState, IEnumerable<string>> getPaths)
        {
            _getPaths = getPaths ?? _DefaultGetPaths;
        }

        public bool Validate(TState state)
        {
            var directoryList = _GetNonEmptyDirectories(_getPaths(state));

            if (!directoryList.Any())
                return false;

            return directoryList.Any(dirPath => _CheckForExistingBobcatExecutables(Directory.GetFiles(dirPath)));
        }

        /// <summary>
        /// Each required name must match some file path, using FilePathNameComparer, so a path
        /// containing the name as a substring counts.
        /// </summary>
        private bool _CheckForExistingBobcatExecutables(IEnumerable<string> filePaths)
        {
            return _bobcatExecutables.All(
                fileName => 
                    filePaths.Contains(fileName, new FilePathNameComparer())
            );
        }

        /// <summary>
        /// Drops paths that do not exist, then keeps in order those with at least one file; only
        /// files count, so a directory holding just subdirectories is treated as empty.
        /// </summary>
        private IEnumerable<string> _GetNonEmptyDirectories(IEnumerable<string> dirPaths)
        {
            return dirPaths
                .Where(dirPath => 
                    Directory.Exists(dirPath))
                .Aggregate(Enumerable.Empty<string>(), _CheckIfDirectoryIsEmpty);
        }

        private IEnumerable<string> _CheckIfDirectoryIsEmpty(IEnumerable<string> dirList, string dirPath)
        {
            if (!Directory.GetFiles(dirPath).Any())
                return dirList;

            return dirList.Concat(new [] { dirPath });
        }

        public string GetFailureMessage(TState state)
        {
            return _GetFailureMessage(_GetNonEmptyDirectories(_getPaths(state)));
        }

        private static string _GetFailureMessage(IEnumerable<string> paths)
		{
		    return StringsHelper.GetList("The following directories were not empty:", paths);
		}

        private static IEnumerable<string> _DefaultGetPaths(TState state) => Enumerable.Empty<string>();

        private static IEnumerable<string> _ToGetPaths(TState state, Func<TState, string> getPath)
        {
            var result = (getPath ?? (st => string.Empty))(state);
            return string.IsNullOrWhiteSpace(result) ? Enumerable.Empty<string>() : new[] { result };
        }
    }
}
