/*
 * Serializes and deserializes objects with Json.NET, and reads, writes or updates JSON files
 * through those calls. Errors raised through reflection are unwrapped so callers see the inner
 * exception.
 */
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bobcat.Shared.Helpers {
    internal class JsonHelper {
        private static JsonSerializer _GetSerializer() {
            // A new serializer is built for each call; VersionConverter writes System.Version
            // values as strings, and output is indented. Deserialize uses JsonConvert's default
            // settings, not this serializer.
            return new JsonSerializer { Converters = { new VersionConverter() }, Formatting = Formatting.Indented };
        }
        public static T Deserialize<T>(string json) {
            return _UnwrapIfTargetInvocationException(() => JsonConvert.DeserializeObject<T>(json));
        }

        public static T Read<T>(string filePath) {
            return _UnwrapIfTargetInvocationException(() => Deserialize<T>(File.ReadAllText(filePath)));
        }

        public static string Serialize<T>(T thing) {
            using(var sw = new StringWriter())
            using (var jw = new JsonTextWriter(sw)) {
                _GetSerializer().Serialize(jw, thing);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Missing parent folders are created first. The object is returned unchanged, which lets
        /// Update pass its result through.
        /// </summary>
        public static T Write<T>(string filePath, T thing) {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllText(filePath, Serialize(thing));
            return thing;
        }

        /// <summary>
        /// Reads the file, passes the object to update, writes back what update returns and returns
        /// that object.
        /// </summary>
        public static T Update<T>(string filePath, Func<T, T> update) {
            var data = Read<T>(filePath);
            return Write(filePath, update(data));
        }

        /// <summary>
        /// When a TargetInvocationException has an inner exception, that inner exception is thrown
        /// instead.
        /// </summary>
        private static T _UnwrapIfTargetInvocationException<T>(Func<T> getThing) {
            try {
                return getThing.Invoke();
            }
            catch(TargetInvocationException ex) {
                if(ex.InnerException != null) {
                    throw ex.InnerException;
                }

                // Simply rethrow the error to avoid losing the stack trace
                throw;
            }
        }
    }
}
