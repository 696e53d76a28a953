/*
 * Runs the single pin-update operation over a state built from a PinnedLocationLayout, and writes
 * every info, validation-failure and exception record to both the local and the system log. The
 * layout field is set by its initializer before the constructor body runs, which is what lets the
 * constructor read the log paths from it. The log paths are fixed at that point and not read
 * again.
 */
using Bobcat.Shared.Info;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Operators;
using Bobcat.Shared.PinnedLocations.Layouts;
using Bobcat.Shared.PinnedLocations.Operations;
using Bobcat.Shared.PinnedLocations.States;

namespace Bobcat.Shared.PinnedLocations.Operators
{
    internal class UpdatePinnedLocationsOperator : Operator<PinnedLocationState, Operation<PinnedLocationState>>
    {
        public UpdatePinnedLocationsOperator()
        {
            _logger = new FileLogger(_layout.GetLocalLogFilePath(), _layout.GetSystemLogFilePath());
        }

        /// <summary>
        /// The array is static, so one UpdatePinsOperation instance serves every operator.
        /// </summary>
        private static Operation<PinnedLocationState>[] _operations = new Operation<PinnedLocationState>[]
        {
            new UpdatePinsOperation()
        };

        protected override System.Collections.Generic.IEnumerable<Operation<PinnedLocationState>> Operations
        {
            get { return _operations; }
        }

        protected override FileLogger FileLogger
        {
            get { return _logger; }
        }

        protected override PinnedLocationState _CreateInitialState()
        {
            // The state reads from the same layout the log paths came from.
            return new PinnedLocationState(_layout);
        }

        protected override void _HandleInfo(OperationInfo info)
        {
            // Each of the three handlers writes to both logs, and FileLogger drops any write
            // failure.
            FileLogger.All(info);
        }

        protected override void _HandleValidationFailure(ValidationFailureOperationInfo info)
        {
            FileLogger.All(info);
        }

        protected override void _HandleException(ExceptionOperationInfo info)
        {
            FileLogger.All(info);
        }

        private FileLogger _logger;
        private IPinnedLocationLayout _layout = new PinnedLocationLayout();
    }
}
