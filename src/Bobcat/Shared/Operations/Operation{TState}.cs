/*
 * Generic base for an operation that reads and updates a typed state: Consume returns the state it
 * produces and GetMessage describes the step for that state. The other virtual members are hooks
 * for skipping, validation and building info records. Validate and GetValidationFailureInfo both
 * read the same Validators sequence, which is empty by default, so a subclass that overrides
 * Validators changes both at once.
 */
using System.Collections.Generic;
using Bobcat.Shared.Info;
using System.Linq;
using Bobcat.Shared.Validation;
using System;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Operations
{
    public abstract class Operation<TState> : Operation
        where TState : State
    {
        /// <summary>
        /// Empty by default, so Validate passes to OperationHelper.Validate a sequence with no
        /// validators.
        /// </summary>
        protected virtual IEnumerable<IStateValidator<TState>> Validators { get { return Enumerable.Empty<IStateValidator<TState>>(); } }

        public abstract TState Consume(TState state);
        public abstract string GetMessage(TState state);

        public virtual bool ShouldBeSkipped(TState state) { return false; }
        public virtual bool Validate(TState state) { return OperationHelper.Validate(Validators, state); }
        public virtual OperationInfo GetInfo(TState state) { return new OperationInfo(this) { Message = GetMessage(state) }; }
        public virtual ValidationFailureOperationInfo GetValidationFailureInfo(TState state) { return OperationHelper.GetValidationFailureInfo(this, Validators, state); }
        public virtual ExceptionOperationInfo GetExceptionInfo(TState state, Exception ex) { return new ExceptionOperationInfo(this, ex); }
    }
}
