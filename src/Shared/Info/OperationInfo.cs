/*
 * A plain record of an operation with no extra data; its text comes only from the Message setter.
 */
using Bobcat.Shared.Operations;

namespace Bobcat.Shared.Info
{
    public class OperationInfo : OperationInfoBase
    {
        public OperationInfo(Operation operation) : base(operation)
        {
        }
    }
}
