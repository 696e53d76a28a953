/*
 * Exception raised for broken validation rules, with the standard constructor set; the protected
 * one lets this [Serializable] type be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Bobcat.Shared.Validation
{
    [Serializable]
    class ValidationException : Exception
    {
        public ValidationException()
        {
        }

        public ValidationException(string message)
            : base(message)
        {
        }

        public ValidationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ValidationException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context)
        {
        }
    }
}
