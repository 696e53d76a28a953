using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Bobcat.Shared.Helpers
{
    /// <summary>
    /// Reads versions from app-&lt;version&gt; folders and &lt;Product&gt;.&lt;version&gt;.full.nupkg files;
    /// both take a name or a path, and give null for a name that holds no version.
    /// </summary>
    internal static class VersionHelper
    {
        private static readonly Regex _appDirRegex = new Regex(@"^app-(\d+(?:\.\d+){1,3})$", RegexOptions.IgnoreCase);
        private static readonly Regex _nupkgRegex = new Regex(@"\.(\d+(?:\.\d+){1,3})\.full\.nupkg$", RegexOptions.IgnoreCase);

        public static Version FromAppDir(string appDirPath) => _FromName(_appDirRegex, appDirPath);

        public static bool IsAppDir(string appDirPath) => _appDirRegex.IsMatch(Path.GetFileName(appDirPath));

        public static Version FromNupkgFile(string nupkgFilePath) => _FromName(_nupkgRegex, nupkgFilePath);

        public static bool IsNupkg(string nupkgFilePath) => _nupkgRegex.IsMatch(Path.GetFileName(nupkgFilePath));

        public static IEnumerable<string> GetAppDirs(string rootDir) => Directory.EnumerateDirectories(rootDir).Where(IsAppDir).ToArray();

        private static Version _FromName(Regex regex, string path)
        {
            var match = regex.Match(Path.GetFileName(path));
            return match.Success ? new Version(match.Groups[1].Value) : null;
        }
    }
}
