/*
 * Passes only when every directory path taken from the state exists; an empty path list passes
 * because All over no items is true. The failure message lists just the paths missing at the
 * moment it is built, since paths and existence are read again on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Validation
{
    class DirectoriesExistStateValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        private readonly Func<TState, IEnumerable<string>> _getPaths;

        public DirectoriesExistStateValidator(Func<TState, string> getPath)
        {
            // A null or whitespace path becomes an empty list, which makes Validate return true.
            _getPaths = state => _ToGetPaths(state, getPath);
        }

        public DirectoriesExistStateValidator(Func<TState, IEnumerable<string>> getPaths)
        {
            _getPaths = getPaths ?? _DefaultGetPaths;
        }

        public bool Validate(TState state)
        {
            return _getPaths(state).All(Directory.Exists);
        }

        public string GetFailureMessage(TState state)
        {
            return _GetFailureMessage(_getPaths(state));
        }

        private static string _GetFailureMessage(IEnumerable<string> paths)
		{
		    return StringsHelper.GetList(
		        "Unable to find the following directories:",
		        paths.Where(path => !Directory.Exists(path))
		    );
		}

        private static IEnumerable<string> _DefaultGetPaths(TState state) => Enumerable.Empty<string>();

        private static IEnumerable<string> _ToGetPaths(TState state, Func<TState, string> getPath)
        {
            var result = (getPath ?? (st => string.Empty))(state);
            return string.IsNullOrWhiteSpace(result) ? Enumerable.Empty<string>() : new[] { result };
        }
    }
}
