/*
 * State for the Bobcat self-update. It holds the layout and the IsUpdateRequired flag, and answers
 * path queries by delegating to the layout.
 */
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Models;
using Bobcat.Shared.Updates.Layouts;
using System;
using System.Collections.Generic;

namespace Bobcat.Shared.Updates.States
{
    internal class BobcatUpdateState : State
    {
        #region Injected Dependencies

        private IBobcatUpdateLayout _layout;

        public BobcatUpdateState(IBobcatUpdateLayout layout) { _layout = layout; }

        #endregion

        public bool IsUpdateRequired { get; set; }

        public string GetRootDirPath() { return _layout.GetRootDirPath(); }
        public string GetUpdateBobcatDirPath() { return _layout.GetUpdateBobcatDirPath(); }
        public string GetConfigFilePath() { return _layout.GetConfigFilePath(); }

        /// <summary>
        /// The product is read from the config JSON on every call. GetBobcatNamesWithProduct and
        /// GetPairedLocations therefore re-read the file each time they are used.
        /// </summary>
        public string GetProduct() { return _GetProduct(_GetConfig()); }
        public IEnumerable<string> GetBobcatNamesWithProduct() { return _layout.GetBobcatNamesWithProduct(GetProduct()); }
        public IEnumerable<Tuple<string, string>> GetPairedLocations() { return _layout.GetPairedLocations(GetProduct()); }

        protected static string _GetProduct(Config config) { return config.Product; }
        Config _GetConfig() { return Config.FromJsonFile(GetConfigFilePath()); }
    }
}
