/*
 * Creates, reads, updates and deletes .lnk shortcut files through ShellLink. Create and Update
 * share one path: get a ShellLink, apply the caller's action, save it, and dispose it.
 */
using System;
using System.IO;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Helpers
{
    internal static class ShellLinkHelper
    {
        public static void Create(string lnkFilePath, Action<ShellLink> initialize) => _CreateOrUpdate(lnkFilePath, _Create, initialize);

        /// <summary>
        /// Unlike Update, Read does not check that the file exists.
        /// </summary>
        public static ShellLink Read(string lnkFilePath) => new ShellLink(lnkFilePath);

        public static void Update(string lnkFilePath, Action<ShellLink> update) => _CreateOrUpdate(lnkFilePath, _Load, update);

        public static void Destroy(string lnkFilePath)
        {
            if (File.Exists(lnkFilePath))
            {
                File.Delete(lnkFilePath);
            }
        }

        private static void _CreateOrUpdate(string lnkFilePath, Func<string, ShellLink> instantiate, Action<ShellLink> action)
        {
            using (var shellLink = instantiate(lnkFilePath))
            {
                if (shellLink == null)
                {
                    // Only Update passes null here, when the shortcut file is missing, so updating
                    // an absent shortcut does nothing.
                    return;
                }

                action(shellLink);
                shellLink.Save();
            }
        }

        private static ShellLink _Create(string lnkFilePath) => new ShellLink
        {
            ShortCutFile = lnkFilePath
        };

        private static ShellLink _Load(string lnkFilePath) => File.Exists(lnkFilePath) ? new ShellLink(lnkFilePath) : null;
    }
}
