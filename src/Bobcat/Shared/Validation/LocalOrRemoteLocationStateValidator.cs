/*
 * Checks that a location read from the state is accepted by LocalOrRemoteHelper.IsValidUri, and
 * repeats that location in the failure message.
 */
using System;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Validation
{
    internal class LocalOrRemoteLocationStateValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        #region Fields

        private readonly Func<TState, string> _getLocation; 

        #endregion

        #region Constructors

        public LocalOrRemoteLocationStateValidator(Func<TState, string> getLocation)
        {
            // A null delegate falls back to one that returns an empty string.
            _getLocation = getLocation ?? _DefaultGetLocation;
        } 

        #endregion

        #region Methods

        public bool Validate(TState state)
        {
            return LocalOrRemoteHelper.IsValidUri(_getLocation(state));
        }

        public string GetFailureMessage(TState state)
        {
            // Calls the delegate again, so the message shows the location as it is at the time of
            // the call.
            return $"Unable to resolve invalid location {_getLocation(state)}";
        }

        #endregion

        #region Funcs

        private static string _DefaultGetLocation(TState state)
        {
            return string.Empty;
        } 

        #endregion
    }
}
