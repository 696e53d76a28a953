/*
 * Exposes the sequence of scheme strings that a location type carries.
 */
namespace Bobcat.Shared.Helpers
{
    using System.Collections.Generic;

    internal interface ILocationType
    {
        IEnumerable<string> Schemes { get; }
    }
}
