/*
 * Models per-user and per-machine installs as two shared instances, each tying a registry layout
 * to the default Start Menu and desktop shortcut folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bobcat.Shared.Layouts;

namespace Bobcat.Shared.Helpers {
    internal abstract class InstallType : IInstallType {
        public IRegistryHelper RegistryHelper {
            // Delegates to the registry layout, so user installs get the current-user helper and
            // machine installs get the local-machine helper.
            get { return RegistryLayout.RegistryHelper; }
        }

        public abstract IEnumerable<string> DefaultShortcutPaths { get; }

        public abstract IRegistryLayout RegistryLayout { get; }

        public static IInstallType FromRootDir(string dirPath) {
            // A plain case-sensitive substring test: any path containing Constants.ProgramFilesDir
            // counts as a machine install, and every other path counts as a user install.
            return dirPath.Contains(Constants.ProgramFilesDir) ? Machine : User;
        }

        private static string _GetStartMenuShortcutDirPath(Environment.SpecialFolder specialFolder) {
            // Shortcuts go in the "Programs" subfolder of the given Start Menu folder.
            return Path.Combine(Environment.GetFolderPath(specialFolder), "Programs");
        }

        /// <summary>
        /// Both properties hold one shared instance created during static initialization, so their
        /// shortcut paths are read from the environment only once.
        /// </summary>
        public static IInstallType User { get; } = new UserInstallType();
        public static IInstallType Machine { get; } = new MachineInstallType();

        private class UserInstallType : InstallType {
            public override IRegistryLayout RegistryLayout {
                get { return Layouts.RegistryLayout.User; }
            }
            
            public override IEnumerable<string> DefaultShortcutPaths { get; } = new[] {
                _GetStartMenuShortcutDirPath(Environment.SpecialFolder.StartMenu),
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
            };
        }

        private class MachineInstallType : InstallType {
            public override IRegistryLayout RegistryLayout {
                get { return Layouts.RegistryLayout.Machine; }
            }

            public override IEnumerable<string> DefaultShortcutPaths { get; } = new[] {
                _GetStartMenuShortcutDirPath(Environment.SpecialFolder.CommonStartMenu),
                Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory),
            };
        }
    }
}
