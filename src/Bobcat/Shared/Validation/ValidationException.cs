/*
 * Exception thrown by ValidationExtensions.ThrowFailures when any Validation test fails; it offers
 * the standard Exception constructors, including the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace Bobcat.Shared.Validation
{
    [Serializable]
    internal class ValidationException : Exception
    {
        #region Constructors

        public ValidationException() { }

        public ValidationException(string message) : base(message) { }

        public ValidationException(string message, Exception inner) : base(message, inner) { }

        protected ValidationException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { } 

        #endregion
    }
}
