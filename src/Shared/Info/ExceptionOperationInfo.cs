/*
 * Builds the log text for an operation that failed with an exception. Any text set through Message
 * comes first. It is followed by the exception's type, message and stack trace, and then by each
 * inner exception in turn under the heading "CAUSED BY:". The text is rebuilt on every read, from
 * the stored exception and the stored extra text.
 */
using System;
using Bobcat.Shared.Operations;

namespace Bobcat.Shared.Info
{
    public class ExceptionOperationInfo : OperationInfoBase
    {
        public ExceptionOperationInfo(Operation operation, Exception exception) : base(operation)
        {
            _exception = exception;
        }

        public Exception Exception
        {
            get { return _exception; }
        }
        
        /// <summary>
        /// Overrides the base property with its own field, so a value set here is kept apart from
        /// the exception text and placed before it. Example: "Copy failed" with an IOException
        /// "Disk full" that has no inner exception gives "Copy failed", then "IOException: Disk
        /// full", then the stack trace, then an empty line.
        /// </summary>
        public override string Message
        {
            get
            {
                var exceptionMessage = _DeeplyFormatException(Exception);
                
                if (!string.IsNullOrWhiteSpace(_message))
                {
                    return string.Join(Environment.NewLine, new string[]
                    {
                        _message,
                        exceptionMessage
                    });
                }

                return exceptionMessage;
            }
            set
            {
                _message = value;
            }
        }

        /// <summary>
        /// A null exception gives an empty string. Otherwise the outermost exception is followed by
        /// its chain, and when there is no inner exception the joined text ends in a newline.
        /// </summary>
        private static string _DeeplyFormatException(Exception ex)
        {
            if (ex == null)
            {
                return string.Empty;
            }
            
            var msg = _FormatException(ex);
            var causedByMsg = _FormatInnerExceptionMessage(ex.InnerException);
            
            return string.Join(Environment.NewLine, new string[]
            {
                msg,
                causedByMsg,
            });
        }

        /// <summary>
        /// Recurses down InnerException until it is null, so the chain is written from outermost to
        /// innermost, and each link ends with the empty result of the level below it.
        /// </summary>
        private static string _FormatInnerExceptionMessage(Exception innerException)
        {
            if (innerException == null)
            {
                return string.Empty;
            }

            var header = string.Join(Environment.NewLine, new string[]
            {
                "CAUSED BY:",
                _FormatException(innerException),
            });

            return string.Join(Environment.NewLine, new string[]
            {
                header,
                _FormatInnerExceptionMessage(innerException.InnerException),
            });

        }

        private static string _FormatException(Exception ex)
        {
            var exType = ex.GetType().Name;
            var msg = ex.Message;
            // A null StackTrace, as on an exception that was never thrown, becomes an empty line
            // in the join.
            var stackTrace = ex.StackTrace;
            
            return string.Join(Environment.NewLine, new string[]
            {
                string.Format("{0}: {1}", exType, msg),
                stackTrace,
            });
        }

        private readonly Exception _exception;
        private string _message;
    }
}
