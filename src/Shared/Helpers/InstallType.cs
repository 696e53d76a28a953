/*
 * Describes the two install scopes, per-user and per-machine, each pairing a registry layout with
 * the folders where shortcuts go by default. Both scopes are shared singletons built when the type
 * initializes, so their shortcut folder paths are resolved once per process. RegistryHelper comes
 * from whichever layout the scope returns.
 */
using System;
using System.Collections.Generic;
using Bobcat.Shared.Layouts;

namespace Bobcat.Shared.Helpers
{
    internal abstract class InstallType : IInstallType
    {
        public abstract IEnumerable<string> DefaultShortcutPaths { get; }
        public abstract IRegistryLayout RegistryLayout { get; }

        public IRegistryHelper RegistryHelper => this.RegistryLayout.RegistryHelper;

        public static IInstallType User { get; } = new UserInstallType();
        public static IInstallType Machine { get; } = new MachineInstallType();

        /// <summary>
        /// A directory path that contains Constants.ProgramFilesDir as a case-sensitive substring
        /// is treated as a machine install. Every other path falls back to User.
        /// </summary>
        public static IInstallType FromRootDir(string dirPath) => dirPath.Contains(Constants.ProgramFilesDir) ? Machine : User;
        
        /// <summary>
        /// Start menu shortcuts live in its Programs subfolder, not in its root.
        /// </summary>
        private static string _GetStartMenuShortcutDirPath(Environment.SpecialFolder specialFolder) => System.IO.Path.Combine(
            Environment.GetFolderPath(specialFolder), 
            "Programs"
        );

        private class UserInstallType : InstallType
        {
            public override IRegistryLayout RegistryLayout => Layouts.RegistryLayout.User;

            public override IEnumerable<string> DefaultShortcutPaths { get; } = new string[]
            {
                _GetStartMenuShortcutDirPath(Environment.SpecialFolder.StartMenu),
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
            };
        }

        private class MachineInstallType : InstallType
        {
            public override IRegistryLayout RegistryLayout => Layouts.RegistryLayout.Machine;

            public override IEnumerable<string> DefaultShortcutPaths { get; } = new string[]
            {
                _GetStartMenuShortcutDirPath(Environment.SpecialFolder.CommonStartMenu),
                Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory)
            };
        }
    }
}
