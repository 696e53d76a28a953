/*
 * Reads a JSON value of type T, or copies a file, from a location string that is either a file URI
 * or an http address, as judged by LocationType. A local source is turned into a path through
 * Uri.LocalPath. A remote source is downloaded with WebClient; for reads it goes to a temp file
 * with a new GUID name, managed by TempHelper. A failed download deletes any partial file and
 * throws again. Any other source raises ArgumentException.
 */
using System;
using System.IO;
using System.Net;
using Bobcat.Shared.Helpers;

namespace Bobcat.Shared.Updates.Helpers
{
    class LocalOrRemoteFileHelper
    {
        public static T Get<T>(string source)
        {
            // The file check runs first, so the http check only sees sources that are not file
            // locations.
            if (LocationType.IsFile(source))
            {
                return _GetLocal<T>(new Uri(source).LocalPath);
            }

            if (LocationType.IsHttp(source))
            {
                return _GetRemote<T>(source);
            }

            throw new ArgumentException(String.Format("Invalid location: {0}", source));
        }

        public static void DownloadOrCopy(string source, string destination)
        {
            // The destination folder is created first so the copy or download has somewhere to
            // write; File.Copy without the overwrite flag throws if the destination already
            // exists.
            Directory.CreateDirectory(Path.GetDirectoryName(destination));

            if (LocationType.IsFile(source))
            {
                File.Copy(new Uri(source).LocalPath, destination);
            }
            else if (LocationType.IsHttp(source))
            {
                _Download(source, destination);
            }
            else
            {
                throw new ArgumentException(String.Format("Invalid location: {0}", source));
            }
        }

        private static T _GetLocal<T>(string filePath)
        {
            return JsonHelper.Read<T>(filePath);
        }

        private static T _GetRemote<T>(string uriString)
        {
            return TempHelper.UseFile(
                Path.Combine(Path.GetTempPath(), String.Format("{0}.tmp", Guid.NewGuid())),
                path =>
                {
                    _Download(uriString, path);
                    return JsonHelper.Read<T>(path);
                });
        }

        private static void _Download(string source, string destination)
        {
            using (var webClient = new WebClient())
            {
                try
                {
                    webClient.DownloadFile(source, destination);
                }
                catch (Exception ex)
                {
                    // Removing the partial file leaves no truncated download at the destination.
                    if (File.Exists(destination))
                    {
                        File.Delete(destination);
                    }

                    // The original exception is passed into the new one, which is then thrown to
                    // the caller.
                    throw new PreviouslySwallowedException("Bobcat.Shared", ex);
                }
            }
        }
    }
}
