/*
 * Declares reading a Version from a path, either directly or through a caller-supplied name
 * function, plus validity checks on paths or plain strings.
 */
namespace Bobcat.Shared.Helpers
{
    using System;
    using System.Text.RegularExpressions;

    internal interface IVersionReader
    {
        Regex VersionRegex { get; }

        Regex ValidationRegex { get; }

        Version FromPath(string filePath);

        Version FromPath(string path, Func<string, string> getName);

        bool IsValid(string filePath, Func<string, string> getName);

        bool IsValid(string value);
    }
}
