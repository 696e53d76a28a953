/*
 * Appends timestamped messages to several log files, skipping any file whose folder cannot be
 * created or which cannot be written, so one bad path does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Bobcat.Shared.Logging {
    internal static class AnytimeLogger {
        private static string _FormatTimeStamp() {
            return string.Format("[{0}]", DateTime.Now.ToString());
        }

        public static void Log(IEnumerable<string> logFilePaths, string message) {
            foreach (var logFilePath in logFilePaths) {
                // GetFullPath resolves relative paths against the current directory before the
                // parent folder is taken.
                var dirPath = Path.GetDirectoryName(Path.GetFullPath(logFilePath));

                try {
                    Directory.CreateDirectory(dirPath);
                }
                catch {
                    // Without its folder, the append would fail, so this file is skipped.
                    continue;
                }

                try {
                    File.AppendAllText(logFilePath, _FormatMessage(message));
                }
                catch {}
            }
        }

        private static string _FormatMessage(string message) {
            var timestamp = _FormatTimeStamp();
            // The timestamp goes on its own line, then the message, and the empty final element
            // ends the entry with a newline.
            var msgLines = new[] { timestamp, message, string.Empty };

            return string.Join(Environment.NewLine, msgLines);
        }
    }
}
