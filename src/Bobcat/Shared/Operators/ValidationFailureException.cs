/*
 * Exception raised when an operation fails validation; it carries the
 * ValidationFailureOperationInfo and takes its message from that info.
 */
using System;
using System.Runtime.Serialization;
using Bobcat.Shared.Info;

namespace Bobcat.Shared.Operators
{
    [Serializable]
    internal class ValidationFailureException : Exception
    {
        private readonly ValidationFailureOperationInfo _info;
        #region Constructors

        public ValidationFailureException() { }

        public ValidationFailureException(string message) : base(message) { }

        public ValidationFailureException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Restores only the base Exception data, so Info is null after deserialization.
        /// </summary>
        protected ValidationFailureException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { } 

        /// <summary>
        /// Reads info.Message before _info is set, so a null info throws here.
        /// </summary>
        public ValidationFailureException(ValidationFailureOperationInfo info) : this(info.Message)
        {
            _info = info;
        }

        public ValidationFailureException(ValidationFailureOperationInfo info, Exception inner) : this(info.Message, inner)
        {
            _info = info;
        }

        #endregion

        /// <summary>
        /// Null when the exception was built through the plain Exception-style constructors.
        /// </summary>
        public ValidationFailureOperationInfo Info => _info;
    }
}
