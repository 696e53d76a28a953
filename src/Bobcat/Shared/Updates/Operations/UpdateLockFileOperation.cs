/*
 * Writes the current local time as text into the state's lock file, replacing its contents, for
 * any state type derived from UpdaterState. A failure while writing is rethrown as
 * PreviouslySwallowedException wrapping the original exception.
 */
using System;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using System.IO;

namespace Bobcat.Shared.Updates.Operations
{
    internal class UpdateLockFileOperation<TState> : Operation<TState> where TState : UpdaterState
    {
        public override TState Consume(TState state)
        {
            try
            {
                File.WriteAllText(state.LockFilePath, DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss tt"));
            }
            catch (Exception ex)
            {
                throw new PreviouslySwallowedException("Bobcat.Shared", ex);
            }
            return state;
        }

        public override string GetMessage(TState state)
            => $"Updating the following lock file {state.LockFilePath}";
    }
}
