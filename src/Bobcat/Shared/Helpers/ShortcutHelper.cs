/*
 * Wraps ShellLinkHelper for .lnk files. Create sets target, description and icon in one callback,
 * each setter changes a single property of an existing link, and GetTargetPath reads the target
 * and disposes the link.
 */
namespace Bobcat.Shared.Helpers
{
    /// <summary>
    /// Shortcut (.lnk) files through ShellLinkHelper.
    /// </summary>
    internal static class ShortcutHelper
    {
        public static void Create(string lnkFilePath, string targetPath, string description, string iconFilePath)
        {
            ShellLinkHelper.Create(lnkFilePath, link =>
            {
                link.Target = targetPath;
                link.Description = description;
                link.IconPath = iconFilePath;
            });
        }

        public static void SetTargetPath(string lnkFilePath, string targetPath) => ShellLinkHelper.Update(lnkFilePath, link => link.Target = targetPath);

        public static void SetIconFilePath(string lnkFilePath, string iconFilePath) => ShellLinkHelper.Update(lnkFilePath, link => link.IconPath = iconFilePath);

        public static string GetTargetPath(string lnkFilePath)
        {
            // The link is disposed before returning, so only the target string outlives the read.
            using (var link = ShellLinkHelper.Read(lnkFilePath))
            {
                return link.Target;
            }
        }
    }
}
