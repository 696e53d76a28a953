/*
 * Base state for updater runs. It holds the layout, a per-instance GUID and a temp directory named
 * by that GUID under the system temp directory for the company and product. It also keeps a list
 * of temp paths that starts with that directory. Company and product are re-read from the config
 * file on each call instead of being cached.
 */
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Models;
using Bobcat.Shared.Updates.Layouts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace Bobcat.Shared.Updates.States
{
    internal abstract class UpdaterState : State
    {
#region Injected Dependencies

        IUpdaterLayout _layout;

#endregion

        readonly Guid _guid = Guid.NewGuid();
        readonly string _tempDir;
        readonly IList<string> _tempPaths = new List<string>();

        public UpdaterState(IUpdaterLayout layout)
        {
            _layout = layout;
            // Field initializers run before this body, so _guid is already set. Example: <system
            // temp dir for company/product>\<guid>. The config file is read twice here, once for
            // company and once for product.
            _tempDir = Path.Combine(Layout.GetSystemTempDir(GetCompany(), GetProduct()), _guid.ToString());

            if (!TempPaths.Contains(_tempDir)) { TempPaths.Add(_tempDir); }
        }

        public IUpdaterLayout Layout { get { return _layout; } }
        public string TempDir { get { return _tempDir; } }
        public virtual string RootDirPath { get { return Layout.GetRootDir(); } }
        public virtual string ConfigFilePath { get { return Layout.GetConfigFile(); } }
        public IList<string> TempPaths { get { return _tempPaths; } }
        public string LockFilePath { get { return Layout.GetLockFilePath(); } }

        public abstract string ReleasesFilePath { get; }

        /// <summary>
        /// Each call parses the config JSON again, so changes to the file are seen on the next
        /// read.
        /// </summary>
        public Config GetConfig() { return Config.FromJsonFile(ConfigFilePath); }

        protected abstract string _GetReleasesFilePath(UpdaterState state);

        public string GetCompany() { return _GetCompany(GetConfig()); }

        protected static string _GetCompany(Config config) { return config.Company; }

        public string GetProduct() { return _GetProduct(GetConfig()); }

        protected static string _GetProduct(Config config) { return config.Product; }

        /// <summary>
        /// Two entries, the local log first and then the system log for the current company and
        /// product.
        /// </summary>
        public IEnumerable<string> LogFilePaths { get { return new[] { _layout.GetLocalLogFile(), _layout.GetSystemLogFile(GetCompany(), GetProduct()) }; } }
    }
}
