/*
 * Holds a set of release entries that is read from and written to JSON under the "releases" key
 * through JsonHelper. It also reports the newest entry and builds extended copies that leave the
 * original unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bobcat.Shared.Helpers;
using Newtonsoft.Json;
using JsonObjectAttribute = Newtonsoft.Json.JsonObjectAttribute;

namespace Bobcat.Shared.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    internal class Releases
    {
        #region Constructors

        /// <summary>
        /// Json.NET uses this constructor when reading; it wraps the single entry in an array and
        /// defers to the sequence constructor.
        /// </summary>
        [JsonConstructor]
        public Releases(ReleaseEntry release) : this(new [] {release}) { }

        public Releases(IEnumerable<ReleaseEntry> releases)
        {
            // Null entries are filtered out lazily, so All re-enumerates the given sequence each
            // time it is read.
            All = releases
                .Where(r => r != null)
                ?? Enumerable.Empty<ReleaseEntry>();
        } 
        #endregion

        /// <summary>
        /// Picks the entry with the highest Version and yields null when All is empty.
        /// </summary>
        public ReleaseEntry Latest => All
            .OrderByDescending(r => r.Version)
            .FirstOrDefault();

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
        /// Returns a new instance with the original entries followed by the given ones, without
        /// removing duplicates.
        /// </summary>
        public static Releases With(Releases original, IEnumerable<ReleaseEntry> releases)
        {
            return new Releases(
                original.All.Concat(releases));
        }

        /// <summary>
        /// Adds the entry only if no existing entry has the same Version; for example, adding 1.2
        /// to a set already holding 1.2 returns the same instance.
        /// </summary>
        public static Releases With(Releases original, ReleaseEntry release)
        {
            if (original.All.Any(relEntry => relEntry.Version == release.Version))
                return original;

            return With(original, new[] {release});
        }
    }
}
