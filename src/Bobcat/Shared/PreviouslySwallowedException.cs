using System;

namespace Bobcat.Shared
{
    /// <summary>
    /// Wraps an error that used to be swallowed, naming the component it came from.
    /// </summary>
    internal class PreviouslySwallowedException : Exception
    {
        public PreviouslySwallowedException(string component, Exception inner)
            : base($"{component}: {inner.Message}", inner)
        {
        }
    }
}
