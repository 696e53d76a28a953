/*
 * Appends one entry per operation info to a log file: a blank separator line, a header with
 * timestamp, component and operation names, then the message with each line indented by two
 * spaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Bobcat.Shared.Info {
    internal class OperationInfoFileLogger {
        private readonly string _filePath;

        public OperationInfoFileLogger(string filePath) {
            _filePath = filePath;
        }

        public void Log(OperationInfoBase info) {
            _Write(_GetLogMessage(info));
        }

        private void _Write(string message) {
            _EnsureDirectoryExists(_filePath);
            // The leading newline separates this entry from any earlier one in the file.
            File.AppendAllText(_filePath, Environment.NewLine);
            var lines = message.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // Each line is written followed by a newline, so every entry ends with a line break.
            File.AppendAllLines(_filePath, lines);
        }

        private static string _GetLogMessage(OperationInfoBase info) {
            var lines = new[] {
                string.Format("[{0}] {1}::{2}", info.Timestamp, info.ComponentName, info.Name),
                _Indent(info.Message, 2)
            };

            return string.Join(Environment.NewLine, lines);
        }

        private static string _Indent(string str, int level) {
            var lines = str.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            return _IndentLines(lines, level);
        }

        private static string _IndentLines(IEnumerable<string> lines, int level) {
            // For level 2 the leader is two spaces; an empty message still gives one indented
            // line.
            var leader = new string(Enumerable.Repeat(' ', level).ToArray());

            return string.Join(Environment.NewLine, lines.Select(line => leader + line));
        }

        private static void _EnsureDirectoryExists(string path) {
            var directoryName = Path.GetDirectoryName(path);

            if(Directory.Exists(directoryName)) {
                return;
            }

            Directory.CreateDirectory(directoryName);
        }
    }
}
