/*
 * Checks a state against a set of validators and, on failure, builds an info object carrying the
 * first failing validator's message.
 */
using System.Collections.Generic;
using System.Linq;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Info;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Validation;

namespace Bobcat.Shared.Helpers
{
    internal static class OperationHelper
    {
        public static ValidationFailureOperationInfo GetValidationFailureInfo<TState>(Operation<TState> operation, IEnumerable<IStateValidator<TState>> validators, TState state) where TState : State
        {
            // The validators run again here, in order. If none fails on this pass, the generic
            // message is kept.
            var validator = validators.FirstOrDefault(val => !val.Validate(state));
            var message = "Unable to determine reason for failure";

            if (validator != null)
            {
                message = validator.GetFailureMessage(state);
            }

            return new ValidationFailureOperationInfo(operation)
            {
                Message = message
            };
        }

        /// <summary>
        /// Stops at the first failing validator. An empty set passes.
        /// </summary>
        public static bool Validate<TState>(IEnumerable<IStateValidator<TState>> validators, TState state) where TState : State => validators.All(val => val.Validate(state));
    }
}
