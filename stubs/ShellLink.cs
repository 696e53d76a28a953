// Stand-in for the Windows shell link object (a .lnk shortcut, written through COM on Windows).
// Here a link is a plain text file of "Name=value" lines, so a link written can be read back.
using System;
using System.IO;
using System.Linq;

namespace Bobcat.Shared.Helpers
{
    internal class ShellLink : IDisposable
    {
        public ShellLink()
        {
        }

        /// <summary>
        /// Opens an existing link file.
        /// </summary>
        public ShellLink(string linkFile)
        {
            ShortCutFile = linkFile;
            var values = File.ReadAllLines(linkFile)
                .Select(line => line.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0], pair => pair[1]);
            Target = values.TryGetValue(nameof(Target), out var target) ? target : string.Empty;
            Description = values.TryGetValue(nameof(Description), out var description) ? description : string.Empty;
            IconPath = values.TryGetValue(nameof(IconPath), out var iconPath) ? iconPath : string.Empty;
        }

        public string ShortCutFile { get; set; }

        public string Target { get; set; }

        public string Description { get; set; }

        public string IconPath { get; set; }

        public void Save()
        {
            var dirPath = Path.GetDirectoryName(ShortCutFile);
            if (dirPath.Length > 0)
            {
                Directory.CreateDirectory(dirPath);
            }
            File.WriteAllLines(ShortCutFile, new[]
            {
                $"{nameof(Target)}={Target}",
                $"{nameof(Description)}={Description}",
                $"{nameof(IconPath)}={IconPath}"
            });
        }

        public void Dispose()
        {
        }
    }
}
