/*
 * Non-generic abstract root for operations that only subclasses can construct.
 */
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Info;

namespace Bobcat.Shared.Operations
{
    public abstract class Operation
    {
        #region Constructors

        protected Operation() { } 

        #endregion
    }
}
