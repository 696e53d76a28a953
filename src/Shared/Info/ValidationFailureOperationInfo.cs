/*
 * Records an operation whose validation failed; it adds nothing to the base record.
 */
using Bobcat.Shared.Operations;

namespace Bobcat.Shared.Info
{
    public class ValidationFailureOperationInfo : OperationInfoBase
    {
        public ValidationFailureOperationInfo(Operation operation) : base(operation)
        {
        }
    }
}
