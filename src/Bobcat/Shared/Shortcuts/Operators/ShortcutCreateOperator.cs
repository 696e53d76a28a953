/*
 * An operator that only creates missing shortcuts: it runs one CreateShortcutsOperation over a
 * ShortcutState bound to the layout set up by the base constructor. The second constructor passes
 * custom user and machine shortcut folder lists through to that layout.
 */
using System.Collections.Generic;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Shortcuts.Layouts;
using Bobcat.Shared.Shortcuts.Operations;
using Bobcat.Shared.Shortcuts.States;

namespace Bobcat.Shared.Shortcuts.Operators
{
    class ShortcutCreateOperator : ShortcutOperator<ShortcutState>
    {
        public ShortcutCreateOperator() : base()
        {
        }

        public ShortcutCreateOperator(IEnumerable<string> localShortcutDirPaths, IEnumerable<string> machineShortcutDirPaths) : base(localShortcutDirPaths, machineShortcutDirPaths)
        {
        }

        protected override IEnumerable<Operation<ShortcutState>> Operations
        {
            get { return _operations; }
        }

        /// <summary>
        /// The array is static and readonly, so every instance shares the same operation object.
        /// </summary>
        private static readonly Operation<ShortcutState>[] _operations = new Operation<ShortcutState>[]
        {
             new CreateShortcutsOperation()
        };

        protected override ShortcutState _CreateInitialState()
        {
            // Layout is assigned in the base constructor, which has finished before this method
            // can run.
            return new ShortcutState(Layout);
        }
    }
}
