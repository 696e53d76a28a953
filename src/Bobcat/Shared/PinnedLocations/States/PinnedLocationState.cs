/*
 * Gives the pinned-location operations one object to read the install layout from. It holds a
 * layout and passes each property read on to the matching layout method.
 */
using Bobcat.Shared.Contexts;
using Bobcat.Shared.PinnedLocations.Layouts;
using System.Collections.Generic;

namespace Bobcat.Shared.PinnedLocations.States
{
    /// <summary>
    /// Exposes the pinned-location layout values; each property asks the layout again on every
    /// access.
    /// </summary>
    class PinnedLocationState : State
    {
        /// <summary>
        /// Set only by the constructor. A null layout is not checked there and fails on the first
        /// property read.
        /// </summary>
        private IPinnedLocationLayout _layout;

        public PinnedLocationState(IPinnedLocationLayout layout)
        {
            _layout = layout;
        }

        public string RootDirPath
        {
            get { return _layout.GetRootDirPath(); }
        }

        public string LatestAppDirPath
        {
            get { return _layout.GetLatestAppDirPath(); }
        }

        public string LatestIconFilePath
        {
            get { return _layout.GetLatestIconFilePath(); }
        }

        public string Product
        {
            get { return _layout.GetProduct(); }
        }

        public string Company
        {
            get { return _layout.GetCompany(); }
        }

        public IEnumerable<string> PinnedDirPaths
        {
            get { return _layout.GetPinnedDirPaths(); }
        }

        /// <summary>
        /// UpdatePinsOperation combines this with LatestAppDirPath to build the new target for each
        /// pin.
        /// </summary>
        public string ExeFileName
        {
            get { return _layout.GetCurrentExeFileName(); }
        }
    }
}
