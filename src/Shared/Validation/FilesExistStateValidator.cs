/*
 * Checks that every path taken from a state names an existing file and builds a message listing
 * those that do not. Validate and GetFailureMessage each run the path delegate again and check the
 * disk again, so the two calls can disagree if files change between them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Validation
{
    /// <summary>
    /// Passes when every path is an existing file; a directory path fails, and an empty list
    /// passes.
    /// </summary>
    class FilesExistStateValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        private readonly Func<TState, IEnumerable<string>> _getPaths;

        public FilesExistStateValidator(Func<TState, string> getPath)
        {
            // A null, empty or whitespace path gives no paths to check, so Validate returns true.
            _getPaths = state => _ToGetPaths(state, getPath);
        }

        public FilesExistStateValidator(Func<TState, IEnumerable<string>> getPaths)
        {
            // A null delegate falls back to an empty sequence, which also always passes.
            _getPaths = getPaths ?? _DefaultGetPaths;
        }

        public bool Validate(TState state)
        {
            return _getPaths(state).All(File.Exists);
        }

        public string GetFailureMessage(TState state)
        {
            return _GetFailureMessage(_getPaths(state));
        }

        private static string _GetFailureMessage(IEnumerable<string> paths)
		{
		    // Lists only the paths still missing when the message is built.
		    return StringsHelper.GetList(
		        "Unable to find the following files:",
		        paths.Where(path => !File.Exists(path))
		    );
		}

        private static IEnumerable<string> _DefaultGetPaths(TState state) => Enumerable.Empty<string>();

        private static IEnumerable<string> _ToGetPaths(TState state, Func<TState, string> getPath)
        {
            // A null getPath is treated as returning an empty string, which the next line turns
            // into no paths.
            var result = (getPath ?? (st => string.Empty))(state);
            return string.IsNullOrWhiteSpace(result) ? Enumerable.Empty<string>() : new[] { result };
        }
    }
}
