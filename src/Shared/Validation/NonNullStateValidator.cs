/*
 * Passes when the selector returns a non-null value for the state, and without a selector every
 * state fails. The message names the item by its identifier, so an identifier of "Config" gives
 * "Config cannot be null".
 */
using System;
using Bobcat.Shared.Contexts;

namespace Bobcat.Shared.Validation
{
    class NonNullStateValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        private readonly Func<TState, object> _getObject;
        private readonly string _identifier;

        public NonNullStateValidator(Func<TState, object> getObject, string identifier)
        {
            _getObject = getObject ?? (st => null);
            _identifier = identifier;
        }

        public bool Validate(TState state)
        {
            return _getObject(state) != null;
        }

        public string GetFailureMessage(TState state)
        {
            return $"{_identifier} cannot be null";
        }
    }
}
