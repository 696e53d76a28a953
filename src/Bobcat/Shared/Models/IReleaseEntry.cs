using System;
using System.Security.Cryptography;
using NuGet;

namespace Bobcat.Shared.Models
{
    // ReSharper disable once InconsistentNaming
    internal interface IReleaseEntry
    {
        /// <summary>
        /// SHA1 for the .nupkg
        /// </summary>
        string SHA1 { get; }
        
        /// <summary>
        /// The URL or local file path of the .nupkg.
        /// </summary>
        string NupkgFileSourceLocation { get; }

        /// <summary>
        /// The size of the .nupkg, in bytes
        /// </summary>
        long FileSize { get; }
        
        /// <summary>
        /// The published date of the nupkg (according to the server)
        /// </summary>
        DateTime DatePublished { get; }
        
        /// <summary>
        /// The version of the nupkg
        /// </summary>
        Version Version { get; }
    }
}
