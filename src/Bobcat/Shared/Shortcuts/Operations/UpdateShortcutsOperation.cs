/*
 * Points every existing product shortcut at the exe in the newest app folder and sets its icon to
 * the newest icon path, then logs the list to both log files. Unlike the pinned-location update,
 * the icon is set even when the icon file does not exist. In ShortcutUpdateOperator this runs
 * after CreateShortcutsOperation, so the existing list already includes the shortcuts it just
 * created, and those are retargeted again.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Logging;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Shortcuts.States;
using System;
using System.Collections.Generic;

namespace Bobcat.Shared.Shortcuts.Operations
{
    class UpdateShortcutsOperation : Operation<ShortcutState>
    {
        public override ShortcutState Consume(ShortcutState state)
        {
            // Each state property is read once here, so all shortcuts receive the same target and
            // icon.
            _UpdateShortcuts(state.ExistingShortcutFilePaths, state.LatestExeFilePath, state.LatestIconFilePath);
            AnytimeLogger.Log(state.LogFilePaths, _GetAnytimeMessage(state));
            return state;
        }

        private void _UpdateShortcuts(IEnumerable<string> shortcutFilePaths, string targetFilePath, string iconFilePath)
        {
            foreach (string existingFilePath in shortcutFilePaths)
            {
                ShortcutHelper.SetTargetPath(existingFilePath, targetFilePath);
                // There is no existence check here, so the icon path is written whether or not the
                // file is on disk.
                ShortcutHelper.SetIconFilePath(existingFilePath, iconFilePath);
            }
        }

        private string _GetAnytimeMessage(ShortcutState state)
        {
            // The list is read again after the update, and nothing checks whether each shortcut
            // actually changed.
            return StringsHelper.GetList("The following shortcuts should have been updated:", state.ExistingShortcutFilePaths);
        }

        public override string GetMessage(ShortcutState state)
        {
            // The message has a header line, then the target exe path, then the header and list of
            // shortcut files, all joined by newlines.
            return String.Join(Environment.NewLine, new string[] {
                _GetLatestExeFilePathToUpdateWithMessage(state),
                _GetListOfExistingShortcutFilePathsMessage(state)
            });
        }

        private string _GetLatestExeFilePathToUpdateWithMessage(ShortcutState state)
        {
            return String.Join(Environment.NewLine, new string[] {
                "Updating shortcuts with the following file path:",
                state.LatestExeFilePath
            });
        }

        private string _GetListOfExistingShortcutFilePathsMessage(ShortcutState state)
        {
            return StringsHelper.GetList("Updating the following shortcuts:", state.ExistingShortcutFilePaths);
        }
    }
}
