/*
 * Chooses between a remote and a local location string, preferring one of them and falling back to
 * the other.
 */
using System;
using System.Linq;

namespace Bobcat.Shared.Helpers
{
    internal class LocalOrRemoteHelper
    {
        public static bool IsValidUri(string uri)
        {
            Uri result;
            return Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out result);
        }

        public static string PreferRemote(string remote, string local) => OrDefault(remote, local,
            (str) => !String.IsNullOrWhiteSpace(str),
            IsValidUri
        );

        public static string PreferLocal(string remote, string local) => OrDefault(local, remote,
            (str) => !String.IsNullOrWhiteSpace(str),
            IsValidUri
        );

        /// <summary>
        /// Returns thing only when every condition holds, otherwise defaultThing, which is never
        /// checked. For example, PreferRemote(" ", local) returns local.
        /// </summary>
        public static T OrDefault<T>(T thing, T defaultThing, params Func<T, bool>[] conditions) => conditions.All(fn => fn(thing)) ? thing : defaultThing;
    }
}
