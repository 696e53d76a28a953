/*
 * Re-points the user's pinned shortcuts that target something under the product's root folder.
 * Each one is set to the current exe in the newest app folder, and to that folder's icon when the
 * icon file exists. The shortcut list is read from disk separately for the message and for the
 * update, so each call sees the folder's contents at that moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.PinnedLocations.States;

namespace Bobcat.Shared.PinnedLocations.Operations
{
    internal class UpdatePinsOperation : Operation<PinnedLocationState>
    {
        public override PinnedLocationState Consume(PinnedLocationState state)
        {
            var shortcutFilePaths = _GetPinnedShortcutFilePaths(state);
            // Example: a newest app folder C:\Co\Prod\<app> and exe name x.exe make
            // C:\Co\Prod\<app>\x.exe the new target of every matching shortcut.
            var targetPath = Path.Combine(state.LatestAppDirPath, state.ExeFileName);

            foreach(var shortcutPath in shortcutFilePaths)
            {
                ShortcutHelper.SetTargetPath(shortcutPath, targetPath);
                // A missing icon file leaves the shortcut's current icon in place, while its
                // target is still updated.
                if (File.Exists(state.LatestIconFilePath))
                {
                    ShortcutHelper.SetIconFilePath(shortcutPath, state.LatestIconFilePath);
                }
            }

            // The state is returned unchanged; the work is done as a side effect on the shortcut
            // files.
            return state;
        }

        public override string GetMessage(PinnedLocationState state)
        {
            return StringsHelper.GetList("Updating the following pinned locations", _GetPinnedShortcutFilePaths(state));
        }

        private static IEnumerable<string> _GetPinnedShortcutFilePaths(PinnedLocationState state)
        {
            // Only pinned shortcuts whose target lies under the root folder are touched.
            return Directory
                .GetFiles(Constants.UserPinnedLocationsDirPath, "*.lnk")
                .Where(path => _ExistsInRootDir(path, state.RootDirPath))
                .ToArray();
        }

        private static bool _ExistsInRootDir(string pinnedFilePath, string rootDirPath)
        {
            // Paths are compared in any letter case, and a target under a sibling folder whose
            // name begins with the root's name does not match.
            return ShortcutHelper.GetTargetPath(pinnedFilePath).StartsWith(rootDirPath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
