/*
 * Shared base for updater operators. It builds an UpdaterLayout from the root directory, reads the
 * config file that layout names to get company and product, and creates a FileLogger with the
 * local and system log paths. All info records, validation failures and exceptions go to that
 * logger. Subclasses supply the operations and the initial state, which they build from Layout.
 */
using Bobcat.Shared.Info;
using Bobcat.Shared.Operators;
using Bobcat.Shared.Updates.Layouts;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Models;

namespace Bobcat.Shared.Updates.Operators
{
    internal abstract class UpdaterOperator<TState> : Operator<TState, Operation<TState>>
        where TState : State
    {
        IUpdaterLayout _layout;
        FileLogger _fileLogger;

        protected UpdaterOperator(string rootDirPath)
        {
            _layout = new UpdaterLayout(rootDirPath);
            // The config is read once, here, so the log locations are fixed for the life of the
            // operator.
            var config = _GetConfig(_layout.GetConfigFile());
            _fileLogger = new FileLogger(
                localFilePath: _layout.GetLocalLogFile(),
                systemFilePath: _layout.GetSystemLogFile(config.Company, config.Product)
            );
        }

        protected IUpdaterLayout Layout { get { return _layout; } }

        protected override FileLogger FileLogger { get { return _fileLogger; } }

        protected override void _HandleInfo(OperationInfo info) { FileLogger.All(info); }
        protected override void _HandleValidationFailure(ValidationFailureOperationInfo info) { FileLogger.All(info); }
        protected override void _HandleException(ExceptionOperationInfo info) { FileLogger.All(info); }

        protected static Config _GetConfig(string filePath) { return Config.FromJsonFile(filePath); }
    }
}
