/*
 * Negates another validator's result and reuses that validator's failure message as it stands.
 */
using Bobcat.Shared.Contexts;

namespace Bobcat.Shared.Validation
{
    class InverseStateValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        private IStateValidator<TState> _validator;

        public InverseStateValidator(IStateValidator<TState> validator)
        {
            _validator = validator;
        }

        public bool Validate(TState state)
        {
            return !_validator.Validate(state);
        }

        public string GetFailureMessage(TState state)
        {
            return _validator.GetFailureMessage(state);
        }
    }
}
