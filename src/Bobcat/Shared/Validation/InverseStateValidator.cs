/*
 * Negates another validator's result while reusing that validator's failure message.
 */
using Bobcat.Shared.Contexts;

namespace Bobcat.Shared.Validation
{
    internal class InverseStateValidator<TState> : IStateValidator<TState>
        where TState : State
    {
        #region Fields

        private IStateValidator<TState> _validator;

        #endregion

        #region Constructors

        public InverseStateValidator(IStateValidator<TState> validator)
        {
            _validator = validator;
        } 

        #endregion

        #region Methods

        /// <summary>
        /// Passes exactly when the wrapped validator fails.
        /// </summary>
        public bool Validate(TState state)
        {
            return !_validator.Validate(state);
        }

        /// <summary>
        /// Returns the wrapped validator's own message text unchanged.
        /// </summary>
        public string GetFailureMessage(TState state)
        {
            return _validator.GetFailureMessage(state);
        } 

        #endregion
    }
}
