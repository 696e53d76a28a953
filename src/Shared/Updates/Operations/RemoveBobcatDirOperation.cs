/*
 * Recursively deletes the directory returned by GetUpdateBobcatDirPath. The step runs when no
 * update is required, or when that directory has no files at its top level.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Bobcat.Shared.Updates.Operations
{
    class RemoveBobcatDirOperation : Operation<BobcatUpdateState>
    {
        protected override IEnumerable<IStateValidator<BobcatUpdateState>> Validators
        {
            get { return _validators; }
        }

        static readonly IStateValidator<BobcatUpdateState>[] _validators = {
            new DirectoriesExistStateValidator<BobcatUpdateState>(st => st.GetUpdateBobcatDirPath()),
        };

        public override bool ShouldBeSkipped(BobcatUpdateState state)
        {
            // Because of short-circuit evaluation, Directory.GetFiles runs only when
            // IsUpdateRequired is true. It is not recursive, so files that sit only in
            // subdirectories do not cause a skip.
            return state.IsUpdateRequired && Directory.GetFiles(state.GetUpdateBobcatDirPath()).Any();
        }

        public override BobcatUpdateState Consume(BobcatUpdateState state)
        {
            Directory.Delete(state.GetUpdateBobcatDirPath(), true);

            return state;
        }

        public override string GetMessage(BobcatUpdateState state)
        {
            return string.Format("Deleting Directory: {0}", state.GetUpdateBobcatDirPath());
        }
    }
}
