/*
 * Repoints pinned shortcut files in the user's pinned-locations folder whose target lies under the
 * install root so that they run the executable in the newest app folder. It also sets their icon,
 * but only when the newest icon file exists. Consume and GetMessage each rescan the folder through
 * _GetPinnedShortcutFilePaths, so each call sees the shortcuts present at that moment. The state
 * is returned unchanged.
 */
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.PinnedLocations.States;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Bobcat.Shared.PinnedLocations.Operations
{
    class UpdatePinsOperation : Operation<PinnedLocationState>
    {
        public override PinnedLocationState Consume(PinnedLocationState state)
        {
            IEnumerable<string> pinnedShortcutFilePaths = _GetPinnedShortcutFilePaths(state);
            // For example, a newest app folder of root\app-2.0 and an exe name of Prod.exe give
            // root\app-2.0\Prod.exe, the single target used for every matched shortcut.
            string targetFilePath = Path.Combine(state.LatestAppDirPath, state.ExeFileName);

            foreach (string pinnedShortcutFilePath in pinnedShortcutFilePaths)
            {
                ShortcutHelper.SetTargetPath(pinnedShortcutFilePath, targetFilePath);
                // The target is always rewritten, but the icon is left as it was when the newest
                // folder has no icon file.
                if (File.Exists(state.LatestIconFilePath))
                {
                    ShortcutHelper.SetIconFilePath(pinnedShortcutFilePath, state.LatestIconFilePath);
                }
            }

            return state;
        }

        public override string GetMessage(PinnedLocationState state)
        {
            return StringsHelper.GetList("Updating the following pinned locations", _GetPinnedShortcutFilePaths(state));
        }

        private static IEnumerable<string> _GetPinnedShortcutFilePaths(PinnedLocationState state)
        {
            // GetFiles looks only at the top level of the folder, and ToArray fixes the list
            // before any shortcut is rewritten.
            return Directory.GetFiles(Constants.UserPinnedLocationsDirPath, "*.lnk")
                .Where(path => _ExistsInRootDir(path, state.RootDirPath)).ToArray();
        }

        /// <summary>
        /// The separator is appended to the root, so a target equal to the root path itself does
        /// not match.
        /// </summary>
        private static bool _ExistsInRootDir(string pinnedFilePath, string rootDirPath)
        {
            // Only targets under the root folder match, in any letter case; a target under a
            // sibling folder whose name starts the same way does not.
            return ShortcutHelper.GetTargetPath(pinnedFilePath).StartsWith(rootDirPath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
