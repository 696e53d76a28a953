/*
 * Runs a sequence of state validators and, on failure, builds a ValidationFailureOperationInfo
 * that carries the first failing validator's message.
 */
using System.Collections.Generic;
using System.Linq;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Info;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Validation;

namespace Bobcat.Shared.Helpers {
    internal static class OperationHelper {
        public static ValidationFailureOperationInfo GetValidationFailureInfo<TState>(Operation<TState> operation, IEnumerable<IStateValidator<TState>> validators, TState state) where TState : State {
            // Validators run again here, in order, up to the first one that returns false. If none
            // fails on this pass, the generic message below is used.
            var firstFailure = validators.FirstOrDefault(val => !val.Validate(state));
            var message = "Unable to determine reason for failure";
            if(firstFailure != null) {
                message = firstFailure.GetFailureMessage(state);
            }
            var info = new ValidationFailureOperationInfo(operation) { Message = message };

            return info;
        }

        public static bool Validate<TState>(IEnumerable<IStateValidator<TState>> validators, TState state) where TState : State {
            // All stops at the first validator that returns false; the later validators are not
            // run.
            return validators.All(val => val.Validate(state));
        }
    }
}
