/*
 * Classifies a URI by its scheme as file, HTTP(S) or unknown, using one nested subclass per kind,
 * each listing the schemes it accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bobcat.Shared.Helpers {
    internal abstract class LocationType : ILocationType {
        public static ILocationType File {
            // Each access builds a new instance, so callers should compare kinds by their schemes
            // rather than by reference.
            get { return new FileLocationType(); }
        }

        public static ILocationType Http {
            get { return new HttpLocationType(); }
        }

        public static ILocationType Unknown {
            get { return new UnknownLocationType(); }
        }

        public abstract IEnumerable<string> Schemes { get; }

        public static ILocationType Resolve(Uri value) {
            if(IsFile(value)) {
                return File;
            }

            if(IsHttp(value)) {
                return Http;
            }

            return Unknown;
        }

        public static ILocationType Resolve(string value) {
            // The string overloads use new Uri, which throws UriFormatException for a relative or
            // unparsable string. An absolute local path such as C:\dir parses with the file
            // scheme.
            return Resolve(new Uri(value));
        }

        public static bool IsFile(Uri value) {
            return _MatchSchemes(File, value);
        }

        public static bool IsFile(string value) {
            return IsFile(new Uri(value));
        }

        public static bool IsHttp(Uri value) {
            return _MatchSchemes(Http, value);
        }

        public static bool IsHttp(string value) {
            return IsHttp(new Uri(value));
        }

        private static bool _MatchSchemes(ILocationType locationType, Uri value) {
            // A null Uri never matches. Unknown lists no schemes, so nothing is ever classified as
            // Unknown by matching.
            return value != null && locationType.Schemes.Contains(value.Scheme);
        }


        private class FileLocationType : LocationType {
            public override IEnumerable<string> Schemes { get; } = new[] { "file" };
        }

        private class HttpLocationType : LocationType {
            public override IEnumerable<string> Schemes { get; } = new[] { "http", "https" };
        }

        private class UnknownLocationType : LocationType {
            public override IEnumerable<string> Schemes { get; } = Enumerable.Empty<string>();
        }
    }
}
