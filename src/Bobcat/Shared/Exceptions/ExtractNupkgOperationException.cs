/*
 * Carries a message and the inner exception raised while extracting a package.
 */
using System;

namespace Bobcat.Shared.Exceptions
{
    internal class ExtractNupkgOperationException : Exception
    {
        public ExtractNupkgOperationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
