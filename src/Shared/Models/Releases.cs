/*
 * Wraps a sequence of ReleaseEntry objects that serializes under a "releases" member and picks the
 * newest entry by version.
 */
using System.Collections.Generic;
using System.Linq;

using Bobcat.Shared.Helpers;

using Newtonsoft.Json;

namespace Bobcat.Shared.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    class Releases
    {
        [JsonConstructor]
        public Releases(ReleaseEntry release)
            : this(new[] { release })
        {

        }

        public Releases(IEnumerable<ReleaseEntry> releases)
        {
            // Where is lazy, so All re-reads the given sequence each time it is enumerated and
            // skips null entries as it goes.
            All = releases.Where(r => r != null) ?? Enumerable.Empty<ReleaseEntry>();
        }

        /// <summary>
        /// The highest Version wins, so 1.0, 2.0 and 1.5 give 2.0; the result is null when All is
        /// empty.
        /// </summary>
        public ReleaseEntry Latest => All.OrderByDescending(r => r.Version).FirstOrDefault();

        [JsonProperty("releases")]
        public IEnumerable<ReleaseEntry> All { get; private set; }

        public static Releases FromJson(string json)
        {
            return JsonHelper.Deserialize<Releases>(json);
        }

        public static Releases FromJsonFile(string filePath)
        {
            return JsonHelper.Read<Releases>(filePath);
        }

        public string ToJson()
        {
            return JsonHelper.Serialize(this);
        }

        public Releases WriteToJsonFile(string filePath)
        {
            return JsonHelper.Write(filePath, this);
        }

        /// <summary>
        /// Appends without checking for duplicates and returns a new Releases, leaving the original
        /// unchanged.
        /// </summary>
        public static Releases With(Releases original, IEnumerable<ReleaseEntry> releases)
        {
            return new Releases(original.All.Concat(releases));
        }

        /// <summary>
        /// Returns the original instance when an entry with an equal Version exists. Version
        /// equality compares every component, so 1.2 and 1.2.0 count as different.
        /// </summary>
        public static Releases With(Releases original, ReleaseEntry release)
        {
            return original.All.Any(relEntry => relEntry.Version == release.Version)
                ? original
                : Releases.With(original, new[] { release });
        }
    }
}
