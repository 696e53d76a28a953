/*
 * Applies an update found by an earlier check. It takes that check's CheckForUpdatesState, reuses
 * its root directory for layout and logging, and seeds a PerformUpdatesState from it. The listed
 * steps go from fetching and verifying the package through extraction, install, registry, pruning
 * and notification. The last step deletes the temporary paths.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.Operations;
using Bobcat.Shared.Updates.States;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operators
{
    internal class PerformUpdatesOperator : UpdaterOperator<PerformUpdatesState>
    {
        private readonly CheckForUpdatesState _incomingState;

        public PerformUpdatesOperator(CheckForUpdatesState incomingState)
            : base(incomingState.RootDirPath)
        {
            _incomingState = incomingState;
        }

        static readonly Operation<PerformUpdatesState>[] _operations = new Operation<PerformUpdatesState>[]
        {
            new UpdateLockFileOperation<PerformUpdatesState>(),
            new FetchNupkgOperation(),
            new VerifyNupkgChecksumOperation(),
            new ExtractNupkgOperation(),
            new CopyNupkgToInstallDirOperation(),
            new ExtractBobcatFilesOperation(),
            new UpdateUninstallRegistryOperation(),
            new PruneAppDirsOperation(),
            new PruneNupkgsOperation(),
            new NotifyBobcatAwarePostUpdateOperation(),
            new DeleteTempPathsOperation<PerformUpdatesState>()
        };

        protected override IEnumerable<Operation<PerformUpdatesState>> Operations { get { return _operations; } }

        /// <summary>
        /// The new state copies the check's temp paths and releases file path, so the closing
        /// DeleteTempPathsOperation also covers the check's temporary files.
        /// </summary>
        protected override PerformUpdatesState _CreateInitialState() { return new PerformUpdatesState(_incomingState); }
    }
}
