/*
 * Adapts a pair of delegates into an IStateValidator, with one delegate deciding pass or fail and
 * the other building the failure message.
 */
using System;
using Bobcat.Shared.Contexts;

namespace Bobcat.Shared.Validation
{
    internal class StateValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        #region Fields

        private readonly Func<TState, bool> _validate;
        private readonly Func<TState, string> _getFailureMessage; 

        #endregion

        #region Constructors

        public StateValidator(Func<TState, bool> validate,
                              Func<TState, string> getFailureMessage)
        {
            // A missing validate delegate defaults to always failing and a missing message
            // delegate to a generic reason, so a half-configured validator fails with a readable
            // message.
            _validate = validate ?? _DefaultValidate;
            _getFailureMessage = getFailureMessage ?? _DefaultGetFailureMessage;
        } 

        #endregion

        #region Methods

        public bool Validate(TState state)
        {
            return _validate(state);
        }

        public string GetFailureMessage(TState state)
        {
            return _getFailureMessage(state);
        }

        #endregion

        #region Funcs

        private static bool _DefaultValidate(TState tState)
        {
            return false;
        }

        private static string _DefaultGetFailureMessage(TState tState)
        {
            return "Unable to determine reason for failure.";
        }

        #endregion
    }
}
