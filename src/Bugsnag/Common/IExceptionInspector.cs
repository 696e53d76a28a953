/*
 * Derives a context string from a given exception.
 */
using System;

namespace Bugsnag.Common
{
    internal interface IExceptionInspector
    {
        string GetContext(Exception ex);
    }
}
