/*
 * Checks through its validator that the config file at state.ConfigFilePath exists and reports
 * reading it. Consume returns the state unchanged, so the validator's check and the message are
 * the whole of this step.
 */
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;
using Bobcat.Shared.Validation;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.Operations
{
    internal class InitializeOperation : Operation<CheckForUpdatesState>
    {
        private static readonly IStateValidator<CheckForUpdatesState>[] _validators = new IStateValidator<CheckForUpdatesState>[]
        {
            new FilesExistStateValidator<CheckForUpdatesState>(st => _GetConfigFilePath(st)),
        };

        protected override IEnumerable<IStateValidator<CheckForUpdatesState>> Validators
            => _validators;

        public override CheckForUpdatesState Consume(CheckForUpdatesState state)
        {
            return state;
        }

        public override string GetMessage(CheckForUpdatesState state)
            => $"Reading values from {_GetConfigFilePath(state)}";

        private static string _GetConfigFilePath(CheckForUpdatesState state) => state.ConfigFilePath;
    }
}
