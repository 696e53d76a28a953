/*
 * Passes when the object read from the state is not null; the failure message names it by the
 * identifier given at construction.
 */
using System;
using Bobcat.Shared.Contexts;

namespace Bobcat.Shared.Validation
{
    internal class NonNullStateValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        #region Fields

        private readonly Func<TState, object> _getObject;
        private readonly string _identifier; 

        #endregion

        #region Constructors

        public NonNullStateValidator(Func<TState, object> getObject,
                                     string identifier)
        {
            // A null delegate yields null, so Validate then always fails.
            _getObject = getObject ?? (_ => null);
            _identifier = identifier;
        } 

        #endregion

        #region Methods

        public bool Validate(TState state)
        {
            return _getObject(state) != null;
        }

        public string GetFailureMessage(TState state)
        {
            return $"{_identifier} cannot be null";
        } 

        #endregion
    }
}
