/*
 * Operator with one step, CheckForLockFileOperation. It runs on a CheckLockFileState built from
 * the layout for the given root directory, so its effect is to set that state's LockFileInUse
 * flag.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.Operations;
using Bobcat.Shared.Updates.States;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operators
{
    internal class CheckLockFileOperator : UpdaterOperator<CheckLockFileState>
    {
        public CheckLockFileOperator(string rootDir)
            : base(rootDir)
        {
        }

        static readonly Operation<CheckLockFileState>[] _operations = new Operation<CheckLockFileState>[]
        {
            new CheckForLockFileOperation()
        };

        protected override IEnumerable<Operation<CheckLockFileState>> Operations { get { return _operations; } }

        protected override CheckLockFileState _CreateInitialState() { return new CheckLockFileState(Layout); }
    }
}
