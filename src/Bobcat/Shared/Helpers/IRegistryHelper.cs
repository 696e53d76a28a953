/*
 * Declares registry operations addressed by key path: setting one or several named values,
 * removing a whole key, and changing values through caller-supplied functions.
 */
namespace Bobcat.Shared.Helpers
{
    using System;
    using System.Collections.Generic;

    public interface IRegistryHelper
    {
        void SetValue(string path, string name, object value);

        void SetValues(string path, IDictionary<string, object> values);

        void RemoveKey(string path);

        /// <summary>
        /// Each update is a function from object to object; UpdateValues keys these functions by
        /// value name.
        /// </summary>
        void UpdateValue(string path, string name, Func<object, object> update);

        void UpdateValues(string path, IDictionary<string, Func<object, object>> updates);
    }
}
