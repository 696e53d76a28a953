/*
 * Describes one published package release: its version, where the hosted .nupkg lives, its SHA1,
 * its size in bytes and its publish time. It reads and writes this as JSON through JsonHelper.
 * Values are checked in the constructor and again after deserialization. The version must be above
 * 0.0, the location and sha1 must be non-blank, and the size must be positive. FromNupkgFile
 * builds an entry by hashing and measuring a local package file while recording a separate hosted
 * location.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using Bobcat.Shared.Helpers;
using static Bobcat.Shared.Validation.Validations;
using static Bobcat.Shared.Validation.ValidationExtensions;

namespace Bobcat.Shared.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    class ReleaseEntry : IReleaseEntry
    {
        [JsonConstructor]
        public ReleaseEntry(
            Version version,
            string nupkgFileSourceLocation,
            string sha1,
            long fileSize,
            DateTime datePublished)
        {
            _Validate(version, nupkgFileSourceLocation, sha1, fileSize, datePublished);

            Version = version;
            NupkgFileSourceLocation = nupkgFileSourceLocation;
            SHA1 = sha1;
            FileSize = fileSize;
            DatePublished = datePublished;
        }
        
        [JsonProperty("sha1")]
        public string SHA1 { get; protected set; }

        [JsonProperty("nupkgFileSourceLocation")]
        public string NupkgFileSourceLocation { get; protected set; }

        [JsonProperty("filesize")]
        public long FileSize { get; protected set; }

        /// <summary>
        /// Folder name derived from the version; version 1.2.3 gives "app-1.2.3".
        /// </summary>
        public string AppDirName => $"app-{Version}";

        [JsonProperty("version")]
        [JsonConverter(typeof(VersionConverter))]
        public Version Version { get; protected set; }
        
        /// <summary>
        /// Unlike the other properties, this one has a public setter, so it can be reassigned after
        /// construction.
        /// </summary>
        [JsonProperty("datePublished")]
        public DateTime DatePublished { get; set; }

        /// <summary>
        /// Re-checks the values once Json.NET has finished populating the object.
        /// </summary>
        [OnDeserialized]
        void _OnDeserialized(StreamingContext context)
        {
            _Validate(Version, NupkgFileSourceLocation, SHA1, FileSize, DatePublished);
        }

        public static ReleaseEntry FromJson(string json)
        {
            return JsonHelper.Deserialize<ReleaseEntry>(json);
        }

        public static ReleaseEntry FromJsonFile(string filePath)
        {
            return JsonHelper.Read<ReleaseEntry>(filePath);
        }

        public string ToJson()
        {
            return JsonHelper.Serialize(this);
        }

        public ReleaseEntry WriteToJsonFile(string filePath)
        {
            return JsonHelper.Write(filePath, this);
        }

        /// <summary>
        /// Hashes and measures the file at sourceNupkgFilePath, but stores hostedNupkgFilePath as
        /// the entry's location. The version comes from the file name alone, not the full path.
        /// DatePublished is the local time at the moment of the call, and the read stream is
        /// disposed once the entry is built.
        /// </summary>
        public static ReleaseEntry FromNupkgFile(string sourceNupkgFilePath, string hostedNupkgFilePath)
        {
            var nupkgFileInfo = new FileInfo(sourceNupkgFilePath);
            var version = VersionHelper.FromNupkgFile(nupkgFileInfo.Name);
            using (var file = File.OpenRead(nupkgFileInfo.FullName))
            {
                var sha1 = Encryption.CalculateSHA1(file);
                return new ReleaseEntry(
                    version,
                    hostedNupkgFilePath,
                    sha1,
                    nupkgFileInfo.Length,
                    DateTime.Now
                );
            }
        }

        /// <summary>
        /// Marked obsolete with the error flag set, so any call to it fails to compile.
        /// </summary>
        [Obsolete("It doesn't look like this function is called anywhere. Potentially remove?", true)]
        public static ReleaseEntry FromStream(Stream stream, string nupkgLocation, Version version)
        {
            var sha1 = Encryption.CalculateSHA1(stream);
            return new ReleaseEntry(
                version,
                nupkgLocation,
                sha1,
                stream.Length,
                DateTime.Now
            );
        }

        /// <summary>
        /// Builds every rule first and ThrowFailures evaluates them all, so one exception lists
        /// each broken rule. Version 0.0 fails GreaterThanDefault, while 0.0.1 passes because a
        /// build number of 1 ranks above a missing one. A fileSize of 0 fails Positive.
        /// </summary>
        void _Validate(Version version, string nupkgLocation, string sha1, long fileSize, DateTime publishedAt)
        {
            new[]
            {
                NotNull(nameof(version), version),
                GreaterThanDefault(nameof(version), version),
                NotNullOrWhitespace(nameof(nupkgLocation), nupkgLocation),
                NotNullOrWhitespace(nameof(sha1), sha1),
                Positive(nameof(fileSize), fileSize)
            }.ThrowFailures();
        }
    }
}
