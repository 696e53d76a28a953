/*
 * Carries an exception with an operation's info and renders it as text: an optional caller
 * message, then the exception's type, message and stack, then each inner exception under a "CAUSED
 * BY:" header.
 */
using System;
using Bobcat.Shared.Operations;

namespace Bobcat.Shared.Info {
    public class ExceptionOperationInfo : OperationInfoBase {
        private readonly Exception _exception;

        private string _message;

        public ExceptionOperationInfo(Operation operation, Exception exception)
            : base(operation) {
            _exception = exception;
        }

        public Exception Exception {
            get { return _exception; }
        }

        /// <summary>
        /// The setter stores only a prefix. On read, a non-blank prefix is placed on its own line
        /// above the formatted exception, and a null exception gives just the prefix and an empty
        /// line.
        /// </summary>
        public override string Message {
            get {
                var fmt = _DeeplyFormatException(Exception);

                if(!string.IsNullOrWhiteSpace(_message)) {
                    return string.Join(Environment.NewLine, new[] { _message, fmt });
                }
                else {
                    return fmt;
                }
            }
            set { _message = value; }
        }

        /// <summary>
        /// A null exception formats as an empty string.
        /// </summary>
        private static string _DeeplyFormatException(Exception ex) {
            if(ex == null) {
                return string.Empty;
            }

            var fmt = _FormatException(ex);
            var cause = _FormatInnerExceptionMessage(ex.InnerException);

            return string.Join(Environment.NewLine, new[] { fmt, cause });
        }

        /// <summary>
        /// Recurses down the InnerException chain and ends with an empty string, so the text always
        /// ends with a newline. For example, A wrapping B gives the A lines, then "CAUSED BY:",
        /// then the B lines and a final empty line.
        /// </summary>
        private static string _FormatInnerExceptionMessage(Exception innerException) {
            if(innerException == null) {
                return string.Empty;
            }

            var msg = string.Join(Environment.NewLine, new[] {
                "CAUSED BY:",
                _FormatException(innerException)
            });

            return string.Join(Environment.NewLine, new[] {
                msg,
                _FormatInnerExceptionMessage(innerException.InnerException)
            });
        }

        private static string _FormatException(Exception ex) {
            var type = ex.GetType().Name;
            var message = ex.Message;
            // StackTrace is null for an exception that was never thrown; string.Join treats that
            // as empty.
            var stack = ex.StackTrace;

            return string.Join(Environment.NewLine, new[] {
                string.Format("{0}: {1}", type, message),
                stack
            });
        }
    }
}
