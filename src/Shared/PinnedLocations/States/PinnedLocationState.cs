/*
 * Gives an operation the pinned-location facts it needs by forwarding each property to the layout
 * it was given. Nothing is stored beyond the layout, so every read calls the layout again and
 * returns whatever the layout gives at that moment.
 */
using System.Collections.Generic;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.PinnedLocations.Layouts;

namespace Bobcat.Shared.PinnedLocations.States
{
    internal class PinnedLocationState : State
    {
        public PinnedLocationState(IPinnedLocationLayout layout)
        {
            _layout = layout;
        }

        public string RootDirPath => _layout.GetRootDirPath();

        public string LatestAppDirPath => _layout.GetLatestAppDirPath();

        public string LatestIconFilePath => _layout.GetLatestIconFilePath();
        
        public string Product => _layout.GetProduct();

        public string Company => _layout.GetCompany();

        public IEnumerable<string> PinnedDirPaths => _layout.GetPinnedDirPaths();

        public string ExeFileName => _layout.GetCurrentExeFileName();

        private IPinnedLocationLayout _layout;
    }
}
