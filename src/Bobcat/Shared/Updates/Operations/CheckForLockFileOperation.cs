/*
 * Decides whether the updater's lock file is held by reading a timestamp stored as the file's
 * text. The lock counts as in use only when that timestamp is less than 30 minutes old. The result
 * goes into the state's LockFileInUse flag.
 */
using System;
using System.IO;
using Bobcat.Shared.Info;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;

namespace Bobcat.Shared.Updates.Operations
{
    internal class CheckForLockFileOperation : Operation<CheckLockFileState>
    {
        public override CheckLockFileState Consume(CheckLockFileState state)
        {
            var exists = File.Exists(state.LockFilePath);

            // Invalidate the lock if it is older than 30 minutes.
            if (exists)
            {
                var lastTimeStamp = _GetTimeStamp(state.LockFilePath);

                // Example: stamp 10:00 and now 10:20 gives 10:20 < 10:30, so in use; at 10:31 it
                // is stale. A stamp that fails to parse comes back as DateTime.MinValue, so the
                // lock is treated as stale.
                state.LockFileInUse = DateTime.Now < lastTimeStamp.AddMinutes(30);
            }

            else { state.LockFileInUse = exists; }

            return state;
        }

        private DateTime _GetTimeStamp(string lockFilePath)
        {
            // The read is outside the try, so a missing or unreadable file still throws; only
            // parse failures are caught.
            var value = File.ReadAllText(lockFilePath);

            try { return DateTime.ParseExact(value, "MM/dd/yyyy HH:mm:ss tt", null); }

            catch (Exception) { return DateTime.MinValue; }
        }

        public override string GetMessage(CheckLockFileState state) { return string.Format("Checking the following lock file {0}", state.LockFilePath); }
    }
}
