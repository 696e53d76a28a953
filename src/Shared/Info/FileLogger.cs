/*
 * Appends operation records to two log files, a local one and a system one, each through its own
 * OperationInfoFileLogger. FileLogger chooses the target and discards any exception a write
 * raises, so a failed write never reaches the caller. OperationInfoFileLogger formats each record
 * as a timestamped header with the message indented beneath it, puts a blank line before it, and
 * creates the log's folder when it is absent.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Bobcat.Shared.Info
{
    public class FileLogger
    {
        public FileLogger(string localFilePath, string systemFilePath)
        {
            _local = new OperationInfoFileLogger(localFilePath);
            _system = new OperationInfoFileLogger(systemFilePath);
        }

        /// <summary>
        /// A new array is built on each read, local first, so All writes the local log before the
        /// system log.
        /// </summary>
        private IEnumerable<OperationInfoFileLogger> _fileLoggers
        {
            get
            {
                return new OperationInfoFileLogger[] 
                { 
                    _local, 
                    _system
                };
            }
        }

        public void Local(OperationInfoBase info)
        {
            _Log(_local, info);
        }

        public void System(OperationInfoBase info)
        {
            _Log(_system, info);
        }

        /// <summary>
        /// Each write is guarded on its own, so a failure in the local log still lets the system
        /// log be written.
        /// </summary>
        public void All(OperationInfoBase info)
        {
            foreach (var logger in _fileLoggers)
            {
                _Log(logger, info);
            }
        }

        /// <summary>
        /// Every exception from the write is dropped here, including the one raised when a null
        /// Message cannot be split.
        /// </summary>
        private static void _Log(OperationInfoFileLogger logger, OperationInfoBase info)
        {
            try
            {
                logger.Log(info);
            }
            catch
            {
            }
        }

        private readonly OperationInfoFileLogger _local;
        private readonly OperationInfoFileLogger _system;
    }

    internal class OperationInfoFileLogger
    {
        public OperationInfoFileLogger(string filePath)
        {
            _filePath = filePath;
        }

        public void Log(OperationInfoBase info)
        {
            _Write(_GetLogMessage(info));
        }

        private void _Write(string message)
        {
            _EnsureDirectoryExists(_filePath);
            // The separating newline is written first, so each record is preceded by an empty line
            // in the file.
            File.AppendAllText(_filePath, System.Environment.NewLine);

            var lines = message.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.None);
            // AppendAllLines ends every line with a newline, so the last line of the record is
            // terminated too.
            File.AppendAllLines(_filePath, lines);
        }

        private static string _GetLogMessage(OperationInfoBase info)
        {
            // Example: component "Shared", operation "UpdatePinsOperation" and a message of "a"
            // and "b" on two lines give "[<timestamp>] Shared::UpdatePinsOperation", then "  a",
            // then "  b".
            string[] lines = new string[]
            {
                string.Format("[{0}] {1}::{2}", info.Timestamp, info.ComponentName, info.Name),
                _Indent(info.Message, 2)
            };
 
            return string.Join(System.Environment.NewLine, lines);
        }

        /// <summary>
        /// level counts spaces: level 2 puts two spaces before every line, empty lines included.
        /// </summary>
        private static string _Indent(string str, int level)
        {
            return _IndentLines(str.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.None), level);
        }

        private static string _IndentLines(IEnumerable<string> lines, int level)
        {
            var leader = new string(' ', level);
            return string.Join(System.Environment.NewLine, lines.Select(line => leader + line));
        }

        private static void _EnsureDirectoryExists(string path)
        {
            var dirPath = Path.GetDirectoryName(path);
            if (Directory.Exists(dirPath))
            {
                return;
            }
            // CreateDirectory also creates any missing parent folders.
            Directory.CreateDirectory(dirPath);
        }

        private readonly string _filePath;
    }
}
