/*
 * Pairs each install scope with its registry root hive and registry helper, and builds the
 * per-product Uninstall key path inside that hive.
 */
using System.IO;
using Bobcat.Shared.Helpers;
using Microsoft.Win32;

namespace Bobcat.Shared.Layouts {
    internal abstract class RegistryLayout : IRegistryLayout {
        public abstract RegistryKey GetTopLevelRegistryKey();

        public abstract IRegistryHelper RegistryHelper { get; }

        /// <summary>
        /// Path.Combine is used to join registry key segments with a backslash. For example,
        /// company "Co" and product "App" give
        /// Software\Microsoft\Windows\CurrentVersion\Uninstall\Co.App.
        /// </summary>
        public string GetUninstallRegistryPath(string company, string product) {
            return Path.Combine(
                "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall",
                string.Join(".", new[] { company, product }));
        }

        /// <summary>
        /// Protected, so only the nested layouts can be built, and each one is exposed as a shared
        /// instance.
        /// </summary>
        protected RegistryLayout() {}

        public static IRegistryLayout Machine { get; } = new MachineInstallRegistryLayout();
        public static IRegistryLayout User { get; } = new UserInstallRegistryLayout();

        private class MachineInstallRegistryLayout : RegistryLayout {
            public override IRegistryHelper RegistryHelper {
                get { return Helpers.RegistryHelper.LocalMachine; }
            }

            public override RegistryKey GetTopLevelRegistryKey() {
                return Registry.LocalMachine;
            }
        }

        private class UserInstallRegistryLayout : RegistryLayout {
            public override IRegistryHelper RegistryHelper {
                get { return Helpers.RegistryHelper.CurrentUser; }
            }

            public override RegistryKey GetTopLevelRegistryKey() {
                return Registry.CurrentUser;
            }
        }
    }
}
