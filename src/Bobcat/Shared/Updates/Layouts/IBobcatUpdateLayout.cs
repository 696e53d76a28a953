/*
 * Declares path lookups for updating Bobcat itself. Fixed paths take no arguments, while system
 * log and temp paths are keyed by company and product.
 */
namespace Bobcat.Shared.Updates.Layouts
{
    using System.Collections.Generic;

    internal interface IBobcatUpdateLayout
    {
        string GetRootDirPath();

        string GetUpdateBobcatDirPath();

        string GetConfigFilePath();

        string GetLocalLogFilePath();

        string GetSystemLogFilePath(string company, string product);

        string GetSystemTempDirPath(string company, string product);

        IEnumerable<string> GetBobcatNamesWithProduct(string product);

        /// <summary>
        /// Each tuple pairs two location strings found for the given product.
        /// </summary>
        IEnumerable<System.Tuple<string, string>> GetPairedLocations(string product);
    }
}
