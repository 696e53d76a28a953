/*
 * Writes, updates and deletes values under a fixed registry hive, with one shared instance for the
 * current user and one for the local machine. Each value operation opens the sub key at the given
 * path, creating it when missing, runs its action on that key, and disposes the key afterwards.
 * Single-value calls wrap their name and value in a one-entry dictionary and reuse the batch
 * methods.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Bobcat.Shared.Helpers
{
    internal class RegistryHelper : IRegistryHelper
    {
        public static IRegistryHelper CurrentUser { get; } = new RegistryHelper(Registry.CurrentUser);
        public static IRegistryHelper LocalMachine { get; } = new RegistryHelper(Registry.LocalMachine);

        private readonly RegistryKey _topLevelKey;

        private RegistryHelper(RegistryKey topLevelKey) => this._topLevelKey = topLevelKey;

        public void SetValue(string path, string name, object value) => this.SetValues(path, this._ToDict(name, value));

        public void SetValues(string path, IDictionary<string, object> entries)
        {
            this._OperateOnSubKey(path, true, (RegistryKey regKey) => { this._SetValues(regKey, entries); });
        }

        /// <summary>
        /// Deletes the key and all its sub keys. DeleteSubKeyTree throws if the key is missing.
        /// </summary>
        public void RemoveKey(string path) => this._topLevelKey.DeleteSubKeyTree(path);

        public void UpdateValue(string path, string name, Func<object, object> updateFn) => this.UpdateValues(path, this._ToDict(name, updateFn));

        public void UpdateValues(string path, IDictionary<string, Func<object, object>> updates)
        {
            this._OperateOnSubKey(path, true, (RegistryKey regKey) =>
            {
                foreach (var update in updates)
                {
                    var updateName = update.Key;
                    // GetValue yields null for a missing name, so updateFn sees null the first
                    // time. RegistryKey.SetValue rejects a null result.
                    var originalValue = regKey.GetValue(updateName);
                    var updateFn = update.Value;
                    var newValue = updateFn(originalValue);
                    regKey.SetValue(updateName, newValue);
                }
            });
        }

        private void _OperateOnSubKey(string path, bool writable, Action<RegistryKey> fn)
        {
            using (var innerKey = this._GetSubKey(path, writable))
            {
                fn(innerKey);
            }
        }

        private T _OperateOnSubKey<T>(string path, bool writable, Func<RegistryKey, T> fn)
        {
            using (var innerKey = this._GetSubKey(path, writable))
            {
                return fn(innerKey);
            }
        }

        private void _SetValues(RegistryKey regKey, IDictionary<string, object> entries)
        {
            foreach (var entry in entries)
            {
                // SetValue picks the registry kind from the value's type, such as REG_SZ for a
                // string and REG_DWORD for an int.
                regKey.SetValue(entry.Key, entry.Value);
            }
        }

        private RegistryKey _GetSubKey(string path, bool writable)
        {
            if (writable)
            {
                return this._topLevelKey.CreateSubKey(path);
            }

            // The handle from CreateSubKey is disposed at once, and the key is then reopened
            // read-only.
            using (this._topLevelKey.CreateSubKey(path))
            {
                /* Ensures the key exists before it is opened for reading,
                e.g. when reading DisplayName for product uninstall.
                */
            }
            return this._topLevelKey.OpenSubKey(path, writable);
        }

        private IDictionary<T, U> _ToDict<T, U>(T key, U value) => new Dictionary<T, U> { { key, value } };
    }
}
