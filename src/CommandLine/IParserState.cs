/*
 * Exposes a list of ParsingError; being an IList, holders can add to it.
 */
using System.Collections.Generic;

namespace CommandLine
{
    internal interface IParserState
    {
        IList<ParsingError> Errors { get; }
    }
}
