/*
 * Pairs a registry helper with building uninstall registry key paths from a company and product.
 */
namespace Bobcat.Shared.Layouts
{
    using Bobcat.Shared.Helpers;

    public interface IRegistryLayout
    {
        IRegistryHelper RegistryHelper { get; }

        string GetUninstallRegistryPath(string company, string product);
    }
}
