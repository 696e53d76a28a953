/*
 * Sets the uninstall registry entry's icon and version values to the latest icon path and the
 * state's version, through the state's registry helper. Keys and values are paired by position, so
 * the order of _uninstallKeys must match the order of the values in _GetUninstallRegistryValues.
 */
using System.Collections.Generic;
using System.Linq;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;

namespace Bobcat.Shared.Updates.Operations
{
    internal class UpdateUninstallRegistryOperation : Operation<PerformUpdatesState>
    {
        private static readonly string[] _uninstallKeys = { "DisplayIcon", "DisplayVersion" };

        public override PerformUpdatesState Consume(PerformUpdatesState state)
        {
            state.RegistryHelper.SetValues(state.GetUninstallRegistryPath(), _MapUninstallKeyValues(_GetUninstallRegistryValues(state)));
            return state;
        }

        public override string GetMessage(PerformUpdatesState state)
        {
            var summary = "Updating the following uninstall registry key values:";
            var list = _MapUninstallKeyValues(_GetUninstallRegistryValues(state))
                .Select(kvp => $"Updating key: {kvp.Key} with value: {kvp.Value}");
            return StringsHelper.GetList(summary, list);
        }

        private static IEnumerable<string> _GetUninstallRegistryValues(PerformUpdatesState state)
            => new[] { state.LatestIconFilePath, state.GetVersion() };

        /// <summary>
        /// Zip pairs by index and stops at the shorter sequence. For example,
        /// ["DisplayIcon","DisplayVersion"] with [iconPath, "2.1.0"] gives DisplayIcon to iconPath
        /// and DisplayVersion to "2.1.0". Values are cast to object to fit the dictionary type
        /// passed to SetValues.
        /// </summary>
        private static IDictionary<string, object> _MapUninstallKeyValues(IEnumerable<string> values)
            => _uninstallKeys.Zip(values, (key, val) => new { key, value = (object)val }).ToDictionary(pair => pair.key, pair => pair.value);
    }
}
