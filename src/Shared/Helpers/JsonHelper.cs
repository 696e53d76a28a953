/*
 * Reads and writes JSON files and strings with Json.NET, and adds a read-modify-write Update built
 * from Read and Write. Reads go through a wrapper that rethrows the inner exception of a
 * TargetInvocationException, so callers see the real failure.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.IO;

namespace Bobcat.Shared.Helpers
{
    internal class JsonHelper
    {
        /// <summary>
        /// A new serializer is built for each Serialize call. VersionConverter writes
        /// System.Version values as strings, and the output is indented. Deserialize uses the
        /// JsonConvert defaults instead.
        /// </summary>
        private static JsonSerializer _GetSerializer() => new JsonSerializer
        {
            Converters = { new VersionConverter() },
            Formatting = Formatting.Indented
        };

        public static T Deserialize<T>(string json) => _UnwrapIfTargetInvocationException(() =>JsonConvert.DeserializeObject<T>(json));

        public static T Read<T>(string filePath) => _UnwrapIfTargetInvocationException(() => Deserialize<T>(File.ReadAllText(filePath)));

        public static string Serialize<T>(T thing)
        {
            using (var sw = new StringWriter())
            using (var writer = new JsonTextWriter(sw))
            {
                _GetSerializer().Serialize(writer, thing);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Creates the parent directory first, so filePath must include a directory part. Returns
        /// the same object so that Update can pass it straight back.
        /// </summary>
        public static T Write<T>(string filePath, T thing)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllText(filePath, Serialize(thing));
            return thing;
        }

        public static T Update<T>(string filePath, Func<T, T> update)
        {
            var thing = Read<T>(filePath);
            return Write(filePath, update(thing));
        }

        private static T _UnwrapIfTargetInvocationException<T>(Func<T> getThing)
        {
            try
            {
                return getThing();
            }
            catch (TargetInvocationException exception)
            {
                if (exception.InnerException != null)
                {
                    throw exception.InnerException;
                }
                // A TargetInvocationException with no inner exception is rethrown unchanged.
                throw;
            }
        }
    }
}
