/*
 * A validation-only step of the update check. Consume returns the state untouched, and the step's
 * effect lies in its validator on ConfigFilePath and in a message that names that path.
 */
using Bobcat.Shared.Models;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    class InitializeOperation : Operation<CheckForUpdatesState>
    {
        protected override IEnumerable<IStateValidator<CheckForUpdatesState>> Validators
        {
            get { return _validators; }
        }

        static readonly IStateValidator<CheckForUpdatesState>[] _validators = {
            new FilesExistStateValidator<CheckForUpdatesState>(st => _GetConfigFilePath(st)),
        };

        public override CheckForUpdatesState Consume(CheckForUpdatesState state)
        {
            // No field of the state is read or changed here.
            return state;
        }

        public override string GetMessage(CheckForUpdatesState state)
        {
            return string.Format("Reading values from {0}", _GetConfigFilePath(state));
        }

        static string _GetConfigFilePath(CheckForUpdatesState state)
        {
            return state.ConfigFilePath;
        }
    }
}
