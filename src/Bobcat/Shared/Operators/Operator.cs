/*
 * Runs a sequence of operations over a state, passing the state returned by each operation into
 * the next. Subclasses supply the operations, the initial state, and handlers for info, validation
 * failures and exceptions. Each operation is checked for skipping, then reported, validated and
 * consumed, and the first validation failure or exception ends the run by throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Info;
using Bobcat.Shared.Operations;

namespace Bobcat.Shared.Operators
{
    public abstract class Operator<TState, TOperation>
        where TState : State
        where TOperation : Operation<TState>
    {
        #region Properties

        protected abstract IEnumerable<TOperation> Operations { get; }
        protected abstract FileLogger FileLogger { get; }

        #endregion

        #region Constructors

        protected Operator() {} 

        #endregion

        #region Methods

        /// <summary>
        /// Aggregate folds from _CreateInitialState through the operations in order; with no
        /// operations, the initial state itself is returned.
        /// </summary>
        public TState Operate()
        {
            return Operations
                .Aggregate(
                    _CreateInitialState(),
                    _AttemptOperation);
        }

        private TState _AttemptOperation(TState state, TOperation operation)
        {
            // A skipped operation passes the state through without being reported or validated.
            if (operation.ShouldBeSkipped(state))
                return state;

            // Info is reported before validation, so operations that go on to fail are also
            // reported.
            _HandleInfo(operation.GetInfo(state));

            TState localState; 

            if (operation.Validate(state))
            {
                try
                {
                    localState = operation.Consume(state);
                }
                catch (Exception ex)
                {
                    _HandleException(
                        operation.GetExceptionInfo(state, ex));
                    // The bare throw keeps the original stack trace, and the remaining operations
                    // do not run.
                    throw;
                }
            }
            else
            {
                var failureInfo = operation.GetValidationFailureInfo(state);

                _HandleValidationFailure(failureInfo);

                // The failure is handed to the handler first and then raised with the same info
                // attached.
                throw new ValidationFailureException(failureInfo);
            }

            return localState;
        } 

        #endregion

        #region Funcs

        protected abstract TState _CreateInitialState();

        protected abstract void _HandleInfo(OperationInfo info);

        protected abstract void _HandleValidationFailure(ValidationFailureOperationInfo info);

        protected abstract void _HandleException(ExceptionOperationInfo info);

        #endregion
    }
}
