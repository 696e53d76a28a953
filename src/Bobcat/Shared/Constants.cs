using System;
using System.IO;

namespace Bobcat.Shared
{
    /// <summary>
    /// File and folder names shared by the installer, the updater and the app.
    /// </summary>
    internal static class Constants
    {
        public const string Config = "config.json";
        public const string Packages = "packages";
        public const string Icon = "app.ico";
        public const string LogDirName = "logs";
        public const string SystemLogFileName = "bobcat.log";
        public const string BobcatDirName = "Bobcat";
        public const string UpdaterExe = "Updater.exe";
        public const string UninstallerExe = "Uninstaller.exe";
        public const string ServiceExe = "Service.exe";

        /// <summary>
        /// A folder name, not a path: a root that contains it is a per-machine install.
        /// </summary>
        public const string ProgramFilesDir = "Program Files";

        public static string UserPinnedLocationsDirPath { get; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Microsoft", "Internet Explorer", "Quick Launch", "User Pinned", "TaskBar");
    }
}
