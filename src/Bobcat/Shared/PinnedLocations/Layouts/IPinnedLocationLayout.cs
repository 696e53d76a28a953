/*
 * Declares path and name lookups for a pinned install. All of them take no arguments, so an
 * implementation must already hold its root, company and product. Directories come back either as
 * path strings or as DirectoryInfo objects.
 */
namespace Bobcat.Shared.PinnedLocations.Layouts
{
    using System.Collections.Generic;
    using System.IO;

    internal interface IPinnedLocationLayout
    {
        string GetRootDirPath();

        string GetLatestAppDirName();

        string GetLatestAppDirPath();

        string GetLatestIconFilePath();

        DirectoryInfo GetProductDirInfo();

        DirectoryInfo GetCompanyDirInfo();

        string GetProduct();

        string GetCompany();

        string GetLocalLogFilePath();

        string GetSystemLogFilePath();

        IEnumerable<string> GetPinnedDirPaths();

        string GetCurrentExeFileName();
    }
}
