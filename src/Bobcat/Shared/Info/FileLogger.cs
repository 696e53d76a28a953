using System.Collections.Generic;

namespace Bobcat.Shared.Info {
    /// <summary>
    /// Writes each entry to a log under the install folder, a log under the temp folder, or both.
    /// </summary>
    public class FileLogger {
        private readonly OperationInfoFileLogger _local;
        private readonly OperationInfoFileLogger _system;

        public FileLogger(string localFilePath, string systemFilePath) {
            _local = new OperationInfoFileLogger(localFilePath);
            _system = new OperationInfoFileLogger(systemFilePath);
        }

        /// <summary>
        /// A new array on each read, listed local first, then system.
        /// </summary>
        private IEnumerable<OperationInfoFileLogger> _fileLoggers {
            get { return new[] { _local, _system }; }
        }

        public void Local(OperationInfoBase info) {
            _Log(_local, info);
        }

        public void System(OperationInfoBase info) {
            _Log(_system, info);
        }

        // Failures while logging are unimportant--there may be other, more
        // suitable loggers to fall back on, meaning we don't need to output
        // any logs about failing to log.
        public void All(OperationInfoBase info) {
            foreach (var logger in _fileLoggers) {
                _Log(logger, info);
            }
        }

        /// <summary>
        /// Swallows every failure so a logging error never interrupts the operation being logged.
        /// </summary>
        private static void _Log(OperationInfoFileLogger logger, OperationInfoBase info) {
            try {
                logger.Log(info);
            }
            catch {}
        }
    }
}
