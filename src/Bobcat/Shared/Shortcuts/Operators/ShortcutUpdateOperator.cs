/*
 * An operator that brings shortcuts up to date: it first creates any missing shortcuts, then
 * retargets all existing ones to the newest exe and icon.
 */
using System.Collections.Generic;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Info;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Shortcuts.Layouts;
using Bobcat.Shared.Shortcuts.Operations;
using Bobcat.Shared.Shortcuts.States;

namespace Bobcat.Shared.Shortcuts.Operators
{
    class ShortcutUpdateOperator : ShortcutOperator<ShortcutState>
    {
        public ShortcutUpdateOperator() : base()
        {
        }

        public ShortcutUpdateOperator(IEnumerable<string> localShortcutDirPaths, IEnumerable<string> machineShortcutDirPaths) : base(localShortcutDirPaths, machineShortcutDirPaths)
        {
        }

        protected override IEnumerable<Operation<ShortcutState>> Operations
        {
            get { return _operations; }
        }

        /// <summary>
        /// The order matters: creation runs first, so the update step also covers the shortcuts it
        /// just created.
        /// </summary>
        private static readonly Operation<ShortcutState>[] _operations = new Operation<ShortcutState>[]
        {
            new CreateShortcutsOperation(),
            new UpdateShortcutsOperation()
        };

        protected override ShortcutState _CreateInitialState()
        {
            // This uses the same state type as the create operator; only the list of operations
            // differs.
            return new ShortcutState(Layout);
        }
    }
}
