/*
 * Groups what one install type supplies together: a registry helper, a registry layout and the
 * default shortcut paths.
 */
namespace Bobcat.Shared.Helpers
{
    using System.Collections.Generic;
    using Bobcat.Shared.Layouts;

    internal interface IInstallType
    {
        IRegistryHelper RegistryHelper { get; }

        IRegistryLayout RegistryLayout { get; }

        IEnumerable<string> DefaultShortcutPaths { get; }
    }
}
