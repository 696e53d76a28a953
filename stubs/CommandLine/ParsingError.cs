// Stand-in for ParsingError of the command-line parser library (CommandLineParser 1.9), which the
// registry doesn't serve. Only IParserState names it, and nothing reads its members.
namespace CommandLine
{
    internal sealed class ParsingError
    {
    }
}
