/*
 * Validates a location string read from the state by passing it to LocalOrRemoteHelper.IsValidUri;
 * a null selector is replaced by one returning an empty string.
 */
using System;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Validation
{
    class LocalOrRemoteLocationStateValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        private readonly Func<TState, string> _getLocation;

        public LocalOrRemoteLocationStateValidator(Func<TState, string> getLocation)
        {
            _getLocation = getLocation ?? _DefaultGetLocation;
        }

        public bool Validate(TState state)
        {
            return LocalOrRemoteHelper.IsValidUri(_getLocation(state));
        }

        public string GetFailureMessage(TState state)
        {
            // The location is read again here, so the message shows its current value.
            return $"Unable to resolve invalid location {_getLocation(state)}";
        }

        private static string _DefaultGetLocation(TState state) => string.Empty;
    }
}
