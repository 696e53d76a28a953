/*
 * Runs UpdatePinsOperation, its only operation, over a PinnedLocationState built from a
 * PinnedLocationLayout. Info messages, validation failures and exceptions all go to one file
 * logger, which writes to the local and system log paths taken from that same layout.
 */
using Bobcat.Shared.Info;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Operators;
using Bobcat.Shared.PinnedLocations.Layouts;
using Bobcat.Shared.PinnedLocations.Operations;
using Bobcat.Shared.PinnedLocations.States;

namespace Bobcat.Shared.PinnedLocations.Operators
{
    class UpdatePinnedLocationsOperator : Operator<PinnedLocationState, Operation<PinnedLocationState>>
    {
        private FileLogger _logger;
        /// <summary>
        /// Field initializers run before the constructor body, so _layout already exists when the
        /// constructor asks it for log paths.
        /// </summary>
        private IPinnedLocationLayout _layout = new PinnedLocationLayout();

        public UpdatePinnedLocationsOperator()
        {
            _logger = new FileLogger(_layout.GetLocalLogFilePath(), _layout.GetSystemLogFilePath());
        }

        protected override System.Collections.Generic.IEnumerable<Operation<PinnedLocationState>> Operations
        {
            get { return _operations; }
        }

        /// <summary>
        /// The array is static, so every instance of this operator shares the same operation
        /// object.
        /// </summary>
        private static Operation<PinnedLocationState>[] _operations = new Operation<PinnedLocationState>[]
        {
            new UpdatePinsOperation()
        };

        protected override FileLogger FileLogger
        {
            get { return _logger; }
        }

        protected override PinnedLocationState _CreateInitialState()
        {
            return new PinnedLocationState(_layout);
        }

        /// <summary>
        /// All three handlers send their info to the same logger through FileLogger.All.
        /// </summary>
        protected override void _HandleInfo(OperationInfo info)
        {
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
    }
}
