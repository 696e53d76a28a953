namespace Bobcat.Shared
{
    /// <summary>
    /// Parsed command-line options, checked by an IOptionsValidator.
    /// </summary>
    internal interface IOptions
    {
    }
}
