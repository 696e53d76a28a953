/*
 * Creates a shortcut at each missing path, pointing at the exe in the newest app folder with the
 * product name and the newest icon. It then writes the list of existing shortcuts to both log
 * files. ShortcutState re-queries the disk on every property read, so the list logged after
 * creation also includes the shortcuts just made.
 */
using System.Collections.Generic;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Logging;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Shortcuts.States;

namespace Bobcat.Shared.Shortcuts.Operations
{
    class CreateShortcutsOperation : Operation<ShortcutState>
    {
        public override ShortcutState Consume(ShortcutState state)
        {
            // The missing list is computed at this point, so shortcuts that already exist are not
            // recreated.
            _CreateShortcuts(state.MissingShortcutFilePaths, state.LatestExeFilePath, state.Product, state.LatestIconFilePath);
            AnytimeLogger.Log(state.LogFilePaths, GetAnytimeMessage(state));
            return state;
        }

        private string GetAnytimeMessage(ShortcutState state)
        {
            return StringsHelper.GetList("The following shortcuts were created or already existed:", state.ExistingShortcutFilePaths);
        }

        public override string GetMessage(ShortcutState state)
        {
            // The items listed are full .lnk file paths, taken from the missing list at the time
            // the message is built.
            return StringsHelper.GetList("Creating shorcuts in the following directories:", state.MissingShortcutFilePaths);
        }

        private void _CreateShortcuts(IEnumerable<string> shortcutFilePaths, string productExePath, string product, string iconLocation)
        {
            foreach (string shortcutPath in shortcutFilePaths)
            {
                ShortcutHelper.Create(shortcutPath, productExePath, product, iconLocation);
            }
        }
    }
}
