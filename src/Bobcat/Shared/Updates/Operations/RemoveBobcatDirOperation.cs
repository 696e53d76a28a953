/*
 * Recursively deletes the Bobcat staging directory and its contents, after a validator requires
 * the directory to exist. The step is skipped while an update is still required and the directory
 * holds files, which keeps the staged files for UpdateBobcatFilesOperation to move.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    internal class RemoveBobcatDirOperation : Operation<BobcatUpdateState>
    {
        private static readonly IStateValidator<BobcatUpdateState>[] _validators = new IStateValidator<BobcatUpdateState>[]
        {
            new DirectoriesExistStateValidator<BobcatUpdateState>(st => st.GetUpdateBobcatDirPath()),
        };

        protected override IEnumerable<IStateValidator<BobcatUpdateState>> Validators
            => _validators;

        /// <summary>
        /// Directory.GetFiles lists only the top level, so a directory holding only subdirectories
        /// counts as empty. For example, IsUpdateRequired true with two staged files means skipped;
        /// IsUpdateRequired false means deleted, whatever it holds.
        /// </summary>
        public override bool ShouldBeSkipped(BobcatUpdateState state)
            => state.IsUpdateRequired && Directory.GetFiles(state.GetUpdateBobcatDirPath()).Any();

        public override BobcatUpdateState Consume(BobcatUpdateState state)
        {
            Directory.Delete(state.GetUpdateBobcatDirPath(), true);
            return state;
        }

        public override string GetMessage(BobcatUpdateState state)
            => $"Deleting Directory: {state.GetUpdateBobcatDirPath()}";
    }
}
