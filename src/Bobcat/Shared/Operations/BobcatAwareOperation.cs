/*
 * Base for operations driven by a verb that each subclass supplies, with each subclass also
 * providing its own Consume step that transforms the state.
 */
using Bobcat.Shared.Contexts;

namespace Bobcat.Shared.Operations
{
    /// <summary>
    /// An operation for bobcat supplemental executables.
    /// </summary>
    /// <typeparam name="TState">Bobcat.Shared.Contexts.State concretion type.</typeparam>
    public abstract class BobcatAwareOperation<TState> : Operation<TState> where TState : State
    {
        #region Constructors

        protected BobcatAwareOperation() { }

        #endregion

        #region Methods

        public abstract string GetVerb();
        /// <summary>
        /// Ignores the state and builds the message only from GetVerb.
        /// </summary>
        public override string GetMessage(TState state)
        {
            return $"Calling all BobcatAware executables with: {GetVerb()}";
        }

        public abstract override TState Consume(TState state);

        #endregion
    }
}
