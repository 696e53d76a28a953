/*
 * Runs the self-update of the Bobcat files over a BobcatUpdateState, using operations that compare
 * versions, update the files and remove the update directory. The constructor builds the layout
 * from the root directory. It then reads the JSON config named by that layout and uses its company
 * and product to place the system log file. Every info record, validation failure and exception
 * goes to that one FileLogger.
 */
using Bobcat.Shared.Info;
using Bobcat.Shared.Operators;
using Bobcat.Shared.Updates.Layouts;
using Bobcat.Shared.Updates.States;
using System.Collections.Generic;
using Bobcat.Shared.Updates.Operations;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Models;

namespace Bobcat.Shared.Updates.Operators
{
    class BobcatUpdateOperator : Operator<BobcatUpdateState, Operation<BobcatUpdateState>>
    {
        IBobcatUpdateLayout _layout;
        FileLogger _fileLogger;

        public BobcatUpdateOperator(string rootDirPath)
        {
            _layout = new BobcatUpdateLayout(rootDirPath);
            // The layout must exist first because it supplies the config file path.
            var config = _GetConfig(_layout.GetConfigFilePath());
            _fileLogger = new FileLogger(
                localFilePath: _layout.GetLocalLogFilePath(),
                systemFilePath: _layout.GetSystemLogFilePath(config.Company, config.Product)
            );
        }

        /// <summary>
        /// Per-instance array, unlike the static operation arrays of the updater operators.
        /// </summary>
        readonly Operation<BobcatUpdateState>[] _operations = new Operation<BobcatUpdateState>[]
        {
            new CompareBobcatVersionsOperation(),
            new UpdateBobcatFilesOperation(),
            new RemoveBobcatDirOperation()
        };

        protected static Config _GetConfig(string filePath) { return Config.FromJsonFile(filePath); }

        protected override IEnumerable<Operation<BobcatUpdateState>> Operations { get { return _operations; } }
        protected override FileLogger FileLogger { get { return _fileLogger; } }

        /// <summary>
        /// Each new state is bound to this operator's layout, so it sees the same root directory
        /// and config file.
        /// </summary>
        protected override BobcatUpdateState _CreateInitialState() { return new BobcatUpdateState(_layout); }

        protected override void _HandleInfo(OperationInfo info) { FileLogger.All(info); }
        protected override void _HandleValidationFailure(ValidationFailureOperationInfo info) { FileLogger.All(info); }
        protected override void _HandleException(ExceptionOperationInfo info) { FileLogger.All(info); }
    }
}
