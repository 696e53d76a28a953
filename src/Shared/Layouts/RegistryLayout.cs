/*
 * Pairs a registry root with a matching registry helper for machine-wide or per-user installs. It
 * does this through two private subclasses, exposed as the singletons Machine and User, and builds
 * the Uninstall key path that both share.
 */
using Microsoft.Win32;
using System.IO;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Layouts
{
    internal abstract class RegistryLayout : IRegistryLayout
    {
        private class MachineInstallRegistryLayout : RegistryLayout
        {
            public override IRegistryHelper RegistryHelper
            {
                get { return Helpers.RegistryHelper.LocalMachine; }
            }
            
            public override RegistryKey GetTopLevelRegistryKey()
            {
                return Registry.LocalMachine;
            }
        }

        private class UserInstallRegistryLayout : RegistryLayout
        {
            public override IRegistryHelper RegistryHelper
            {
                get { return Helpers.RegistryHelper.CurrentUser; }
            }
            
            public override RegistryKey GetTopLevelRegistryKey()
            {
                return Registry.CurrentUser;
            }
        }

        private const string _UninstallRegistryPathBase = "Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

        /// <summary>
        /// One shared instance of each: the machine layout uses HKEY_LOCAL_MACHINE and the user
        /// layout uses HKEY_CURRENT_USER.
        /// </summary>
        public static IRegistryLayout Machine { get; } = new MachineInstallRegistryLayout();

        public static IRegistryLayout User { get; } = new UserInstallRegistryLayout();
        
        /// <summary>
        /// Example: company "Foo" and product "Bar" give
        /// Software\Microsoft\Windows\CurrentVersion\Uninstall\Foo.Bar, relative to the key that
        /// GetTopLevelRegistryKey returns.
        /// </summary>
        public string GetUninstallRegistryPath(string company, string product)
        {
            return Path.Combine(_UninstallRegistryPathBase, string.Join(".", new string[] { company, product }));
        }

        public abstract RegistryKey GetTopLevelRegistryKey();

        public abstract IRegistryHelper RegistryHelper { get; }
    }
}
