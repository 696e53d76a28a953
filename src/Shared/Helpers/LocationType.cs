/*
 * Classifies a URI as a file, HTTP or unknown location by its scheme. Each static instance
 * property builds a new object on every access. The Is and Resolve methods match a Uri's scheme
 * against that object's scheme list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bobcat.Shared.Helpers
{
    internal abstract class LocationType : ILocationType
    {
        public abstract IEnumerable<string> Schemes { get; }

        public static ILocationType File => new FileLocationType();
        public static ILocationType Http => new HttpLocationType();
        public static ILocationType Unknown => new UnknownLocationType();

        /// <summary>
        /// File is tried before HTTP. Anything else, including a null Uri, resolves to Unknown,
        /// whose empty scheme list never matches.
        /// </summary>
        public static ILocationType Resolve(Uri value)
        {
            if (IsFile(value))
            {
                return File;
            }

            if (IsHttp(value))
            {
                return Http;
            }

            return Unknown;
        }

        /// <summary>
        /// The string overloads need an absolute URI, because new Uri throws for null or a relative
        /// string. A rooted Windows path such as C:\app parses with the file scheme.
        /// </summary>
        public static ILocationType Resolve(string value) => Resolve(new Uri(value));

        public static bool IsFile(Uri value) => _MatchSchemes(File, value);

        public static bool IsFile(string value) => IsFile(new Uri(value));

        public static bool IsHttp(Uri value) => _MatchSchemes(Http, value);

        public static bool IsHttp(string value) => IsHttp(new Uri(value));

        private static bool _MatchSchemes(ILocationType locationType, Uri value) => value != null && locationType.Schemes.Contains(value.Scheme);

        private class FileLocationType : LocationType
        {
            public override IEnumerable<string> Schemes { get; } = new string[] { "file" };
        }

        private class HttpLocationType : LocationType
        {
            public override IEnumerable<string> Schemes { get; } = new string[] { "http", "https" };
        }

        private class UnknownLocationType : LocationType
        {
            public override IEnumerable<string> Schemes { get; }

            public UnknownLocationType()
            {
                this.Schemes = Enumerable.Empty<string>();
            }
        }
    }
}
