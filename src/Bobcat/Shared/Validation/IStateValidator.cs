/*
 * Generic validator over a State subtype, giving pass or fail and a failure message for the same
 * state, and also implementing non-generic IStateValidator.
 */
namespace Bobcat.Shared.Validation
{
    using Bobcat.Shared.Contexts;

    public interface IStateValidator<TState> : IStateValidator
        where TState : State
    {
        bool Validate(TState state);

        string GetFailureMessage(TState state);
    }
}
