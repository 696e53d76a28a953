/*
 * Describes one published release package: its version, hosted nupkg location, SHA1, byte size and
 * publish date. The constructor and _OnDeserialized both run _Validate, so entries made in code
 * and entries read from JSON meet the same rules. FromNupkgFile builds an entry from a local
 * package file: it parses the version from the file name and hashes the file's contents. The
 * extension methods rebuild an entry with one value changed, and AppDirName maps the entry to its
 * app-<version> folder name.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Validation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JsonObjectAttribute = Newtonsoft.Json.JsonObjectAttribute;

namespace Bobcat.Shared.Models
{
    /// <summary>
    /// Validated on construction and after deserialization.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    internal class ReleaseEntry : IReleaseEntry
    {
        #region Constructors

        /// <summary>
        /// Json.NET passes JSON values to these parameters by name without regard to case, so the
        /// key "filesize" reaches fileSize.
        /// </summary>
        [JsonConstructor]
        public ReleaseEntry(Version version, string nupkgFileSourceLocation, string sha1, long fileSize, DateTime datePublished)
        {
            // Validation runs before assignment. DatePublished is passed but no rule checks it.
            _Validate(version, nupkgFileSourceLocation, sha1, fileSize, datePublished);

            Version = version;
            NupkgFileSourceLocation = nupkgFileSourceLocation;
            SHA1 = sha1;
            FileSize = fileSize;
            DatePublished = datePublished;
        } 
        #endregion

        #region Fields

        /// <summary>
        /// Setters are protected, so only this class and its subclasses can change these after
        /// construction, and such changes skip validation.
        /// </summary>
        [JsonProperty("sha1")]
        public string SHA1 { get; protected set; }

        [JsonProperty("nupkgFileSourceLocation")]
        public string NupkgFileSourceLocation { get; protected set; }


        [JsonProperty("filesize")]
        public long FileSize { get; protected set; }

        #region Calculated Fields
        /// <summary>
        /// Example: version 1.2.3 gives "app-1.2.3".
        /// </summary>
        public string AppDirName => $"app-{Version}";
        #endregion
        
        /// <summary>
        /// VersionConverter stores the version as a string such as "1.2.3" and parses it back into
        /// a Version.
        /// </summary>
        [JsonProperty("version")]
        [JsonConverter(typeof(VersionConverter))]
        public Version Version { get; protected set; }

        /// <summary>
        /// This has a public setter, so it can change after construction without validation.
        /// </summary>
        [JsonProperty("datePublished")]
        public DateTime DatePublished { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// A deserialized entry is checked twice: once in the JsonConstructor and again here, after
        /// Json.NET has set every property.
        /// </summary>
        [OnDeserialized]
        private void _OnDeserialized(StreamingContext context)
        {
            _Validate(Version, NupkgFileSourceLocation, SHA1, FileSize, DatePublished);
        }
        #endregion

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
        /// The version comes from the file name, and the SHA1 and size from the file contents. The
        /// date is local time when this runs.
        /// </summary>
        public static ReleaseEntry FromNupkgFile(string sourceNupkgFilePath, string hostedNupkgFilePath)
        {
            var fileInfo = new FileInfo(sourceNupkgFilePath);
            // Example: "App.1.2.3.full.nupkg" gives 1.2.3, while "App.nupkg" gives null, and the
            // constructor then throws, but only after the whole file has been hashed.
            var version = VersionHelper.FromNupkgFile(fileInfo.Name);

            // The using block closes the file even when the constructor throws.
            using (var nupkgStream = File.OpenRead(fileInfo.FullName))
            {
                var sha1 = Encryption.CalculateSHA1(nupkgStream);

                // The location stored is the hosted path passed in, while the hash and size come
                // from the local source file.
                return new ReleaseEntry(version, hostedNupkgFilePath, sha1, fileInfo.Length, DateTime.Now);
            }
        }

        /// <summary>
        /// Marked as an error, so any call fails to compile.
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
                DateTime.Now);
        }

        /// <summary>
        /// It checks its arguments rather than the properties, so the constructor can call it
        /// before anything is assigned.
        /// </summary>
        private void _Validate(Version version, string nupkgLocation, string sha1, long fileSize, DateTime publishedAt)
        {
            // A null version fails both NotNull and GreaterThanDefault, so two failures are
            // listed.
            new[]
                {
                    Validations.NotNull(nameof(version), version),
                    Validations.GreaterThanDefault(nameof(version), version),

                    Validations.NotNullOrWhitespace(nameof(nupkgLocation), nupkgLocation),

                    Validations.NotNullOrWhitespace(nameof(sha1), sha1),

                    Validations.Positive(nameof(fileSize), fileSize)
                }
                .ThrowFailures();
        }
    }

    /// <summary>
    /// Each method copies the four values it does not replace from the original, including
    /// DatePublished, which FromNupkgFile instead sets to the current time.
    /// </summary>
    internal static class ReleaseEntryExtensions
    {
        /// <summary>
        /// Builds a new entry, so the new value is validated again.
        /// </summary>
        public static ReleaseEntry WithVersion(this ReleaseEntry original, Version value)
        {
            return new ReleaseEntry(value, original.NupkgFileSourceLocation, original.SHA1, original.FileSize, original.DatePublished);
        }

        public static ReleaseEntry WithNupkgFileSourceLocation(this ReleaseEntry original, string value)
        {
            return new ReleaseEntry(original.Version, value, original.SHA1, original.FileSize, original.DatePublished);
        }

        public static ReleaseEntry WithSha1(this ReleaseEntry original, string value)
        {
            return new ReleaseEntry(original.Version, original.NupkgFileSourceLocation, value, original.FileSize, original.DatePublished);
        }

        public static ReleaseEntry WithFileSize(this ReleaseEntry original, long value)
        {
            return new ReleaseEntry(original.Version, original.NupkgFileSourceLocation, original.SHA1, value, original.DatePublished);
        }

        /// <summary>
        /// This makes a validated copy, while the public DatePublished setter changes an entry in
        /// place.
        /// </summary>
        public static ReleaseEntry WithDatePublished(this ReleaseEntry original, DateTime value)
        {
            return new ReleaseEntry(original.Version, original.NupkgFileSourceLocation, original.SHA1, original.FileSize, value);
        }
    }
}
