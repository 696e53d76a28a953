/*
 * Marks an operation info entry as a validation failure; the caller sets Message to the reason.
 */
using Bobcat.Shared.Operations;

namespace Bobcat.Shared.Info {
    public class ValidationFailureOperationInfo : OperationInfoBase {
        public ValidationFailureOperationInfo(Operation operation)
            : base(operation) {}
    }
}
