/*
 * Adapts two delegates into an IStateValidator, one deciding pass or fail and the other building
 * the message.
 */
using System;
using Bobcat.Shared.Contexts;

namespace Bobcat.Shared.Validation
{
    class StateValidator<TState> : IStateValidator<TState>
		where TState : State
	{
		private readonly Func<TState, bool> _validate;
		private readonly Func<TState, string> _getFailureMessage;

	    public StateValidator(Func<TState, bool> validate,
	        Func<TState, string> getFailureMessage)
	    {
	        // Missing delegates default to always failing and to a generic message.
	        _validate = validate ?? (tState => false);
			_getFailureMessage = getFailureMessage ?? (tState => "Unable to determine reason for failure.");
	    }

        public bool Validate(TState state) => _validate(state);
		public string GetFailureMessage(TState state) => _getFailureMessage(state);
	}
}
