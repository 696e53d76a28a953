/*
 * Appends a timestamped message to every log file in a list, creating each file's folder first. If
 * a folder cannot be created that file is skipped, and a failed append is ignored, so the
 * remaining files are still written.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Bobcat.Shared.Logging
{
    internal static class AnytimeLogger
    {
        private static string _FormatTimeStamp()
        {
            return string.Format("[{0}]", DateTime.Now.ToString());
        }

        public static void Log(IEnumerable<string> logFilePaths, string message)
        {
            foreach (var logFilePath in logFilePaths)
            {
                // A relative path is resolved against the current directory before its folder is
                // taken.
                var logFileDir = Path.GetDirectoryName(Path.GetFullPath(logFilePath));
                
                try
                {
                    Directory.CreateDirectory(logFileDir);
                }
                catch
                {
                    continue;
                }

                try
                {
                    File.AppendAllText(logFilePath, _FormatMessage(message));
                }
                catch
                {
                }
            }
        }

        private static string _FormatMessage(string message)
        {
            // The empty last element makes each entry end in a newline, so the next entry starts
            // on its own line; the timestamp uses the current culture's format.
            return string.Join(Environment.NewLine, new string[]
            {
                _FormatTimeStamp(),
                message,
                string.Empty
            });
        }
    }
}
