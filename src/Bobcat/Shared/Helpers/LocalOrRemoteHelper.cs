/*
 * Chooses between a remote and a local string by checking whether the preferred one is non-blank
 * and parses as a URI.
 */
using System;
using System.Linq;

namespace Bobcat.Shared.Helpers {
    internal class LocalOrRemoteHelper {
        public static bool IsValidUri(string uri) {
            Uri uriResult = null;
            // TryCreate returns false instead of throwing, so any string that does not parse,
            // including null, gives false.
            return Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out uriResult);
        }

        /// <summary>
        /// The remote value wins only when it is non-blank and parses; otherwise local is returned
        /// unchecked. For example, remote "  " returns local.
        /// </summary>
        public static string PreferRemote(string remote, string local) {
            return OrDefault(
                remote, 
                local, 
                new Func<string, bool>(str => !string.IsNullOrWhiteSpace(str)), 
                new Func<string, bool>(IsValidUri)
            );
        }

        public static string PreferLocal(string remote, string local) {
            return OrDefault(
                local,
                remote,
                new Func<string, bool>(str => !string.IsNullOrWhiteSpace(str)),
                new Func<string, bool>(IsValidUri)
            );
        }

        /// <summary>
        /// All stops at the first false condition, so the whitespace test runs before IsValidUri.
        /// With no conditions, All is true and thing is returned.
        /// </summary>
        public static T OrDefault<T>(T thing, T defaultThing, params Func<T, bool>[] conditions) {
            if (conditions.All(fn => fn(thing))) {
                return thing;
            }

            return defaultThing;
        }
    }
}
