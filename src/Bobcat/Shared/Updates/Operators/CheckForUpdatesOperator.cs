/*
 * Wires the check-for-updates sequence. It lists four steps: updating the lock file, initializing,
 * fetching releases and comparing versions. They run against a CheckForUpdatesState built on the
 * base class's Layout.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.Operations;
using Bobcat.Shared.Updates.States;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operators
{
    internal class CheckForUpdatesOperator : UpdaterOperator<CheckForUpdatesState>
    {
        public CheckForUpdatesOperator(string rootDirPath)
            : base(rootDirPath)
        {
        }

        /// <summary>
        /// Static, so these operation instances are shared by every CheckForUpdatesOperator.
        /// </summary>
        static readonly Operation<CheckForUpdatesState>[] _operations = new Operation<CheckForUpdatesState>[]
        {
            new UpdateLockFileOperation<CheckForUpdatesState>(),
            new InitializeOperation(),
            new FetchReleasesOperation(),
            new CompareVersionsOperation()
        };

        protected override IEnumerable<Operation<CheckForUpdatesState>> Operations { get { return _operations; } }

        protected override CheckForUpdatesState _CreateInitialState() { return new CheckForUpdatesState(Layout); }
    }
}
