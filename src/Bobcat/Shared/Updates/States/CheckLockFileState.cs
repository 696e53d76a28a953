/*
 * Carries the lock file path, fetched from the layout on each read, and the LockFileInUse result
 * set by CheckForLockFileOperation.
 */
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Updates.Layouts;
using System.Runtime.CompilerServices;

namespace Bobcat.Shared.Updates.States
{
    internal class CheckLockFileState : State
    {
        #region Injected Dependencies

        IUpdaterLayout _layout;

        public CheckLockFileState(IUpdaterLayout layout) { _layout = layout; }

        #endregion

        public string LockFilePath { get { return _layout.GetLockFilePath(); } }

        public bool LockFileInUse { get; set; }
    }
}
