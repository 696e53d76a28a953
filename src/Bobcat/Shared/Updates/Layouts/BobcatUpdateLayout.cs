/*
 * Derives every path the update process uses from one root directory: the root itself, a Bobcat
 * staging subdirectory under it, a config file, a local log file, and a per-company, per-product
 * folder under the system temp directory. GetPairedLocations pairs each helper executable's live
 * location with its copy in the staging subdirectory, which lets callers move staged files into
 * place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Bobcat.Shared.Updates.Layouts
{
    internal class BobcatUpdateLayout : IBobcatUpdateLayout
    {
        private readonly string _rootDir;

        public BobcatUpdateLayout(string rootDir)
        {
            _rootDir = rootDir;
        }

        public string GetRootDirPath() => _rootDir;
        public string GetUpdateBobcatDirPath() => Path.Combine(GetRootDirPath(), Constants.BobcatDirName);
        public string GetConfigFilePath() => Path.Combine(GetRootDirPath(), Constants.Config);

        /// <summary>
        /// Only builds the path; nothing here creates the directory.
        /// </summary>
        public string GetSystemTempDirPath(string company, string product) => Path.Combine(Path.GetTempPath(), Constants.BobcatDirName, company, product);
        public string GetLocalLogFilePath() => Path.Combine(GetRootDirPath(), Constants.LogDirName, Constants.SystemLogFileName);
        public string GetSystemLogFilePath(string company, string product) => Path.Combine(GetSystemTempDirPath(company, product), Constants.SystemLogFileName);
        /// <summary>
        /// The product string is joined directly in front of each of the two executable names, with
        /// no separator.
        /// </summary>
        public IEnumerable<string> GetBobcatNamesWithProduct(string product) => new[] { Constants.ServiceExe, Constants.UninstallerExe }.Select(name => product + name);
        /// <summary>
        /// Each tuple is (path under the root, same file name under the staging directory), so
        /// Item1 is the live location and Item2 the staged one, in the order given by
        /// GetBobcatNamesWithProduct.
        /// </summary>
        public IEnumerable<Tuple<string, string>> GetPairedLocations(string product) => GetBobcatNamesWithProduct(product)
            .Aggregate(new Tuple<string, string>[] { }, (tuples, name) => { var tuple = Tuple.Create(Path.Combine(GetRootDirPath(), name), Path.Combine(GetUpdateBobcatDirPath(), name)); return tuples.Concat(new Tuple<string, string>[] { tuple }).ToArray(); });
    }
}
