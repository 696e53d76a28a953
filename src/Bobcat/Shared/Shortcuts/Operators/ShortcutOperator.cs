/*
 * Base for the shortcut operators. It builds a ShortcutLayout, either with the default folder
 * lists or with given ones, and a FileLogger on that layout's local and system log paths. Info,
 * validation failures and exceptions all go to that logger. Subclasses supply the operations and
 * the initial state, reading the protected Layout.
 */
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Info;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Operators;
using Bobcat.Shared.Shortcuts.Layouts;
using System.Collections.Generic;

namespace Bobcat.Shared.Shortcuts.Operators
{
    abstract class ShortcutOperator<TState> : Operator<TState, Operation<TState>> where TState : State
    {
        /// <summary>
        /// Subclasses pass this field to ShortcutState when they create the initial state.
        /// </summary>
        protected IShortcutLayout Layout;
        private FileLogger _logger;

        public ShortcutOperator()
        {
            Layout = new ShortcutLayout();
            // Both log paths are computed once, here, from the running assembly's folders; later
            // changes on disk do not move the logger.
            _logger = new FileLogger(Layout.GetLocalLogFilePath(), Layout.GetSystemLogFilePath());
        }

        public ShortcutOperator(IEnumerable<string> localShortcutDirPaths, IEnumerable<string> machineShortcutDirPaths)
        {
            Layout = new ShortcutLayout(localShortcutDirPaths, machineShortcutDirPaths);
            _logger = new FileLogger(Layout.GetLocalLogFilePath(), Layout.GetSystemLogFilePath());
        }

        protected override FileLogger FileLogger
        {
            get { return _logger; }
        }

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
