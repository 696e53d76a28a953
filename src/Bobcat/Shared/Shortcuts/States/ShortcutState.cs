/*
 * Carries the shortcut values between operations. It holds only the layout and forwards each
 * property to it, so every read recomputes from the disk and the running process. Two reads of the
 * same property can therefore differ if folders or shortcuts change in between. For example,
 * ExistingShortcutFilePaths grows after CreateShortcutsOperation runs.
 */
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Shortcuts.Layouts;
using System.Collections.Generic;

namespace Bobcat.Shared.Shortcuts.States
{
    class ShortcutState : State
    {
        private IShortcutLayout _layout;

        public ShortcutState(IShortcutLayout layout)
        {
            _layout = layout;
        }

        public string RootDirPath
        {
            get { return _layout.GetRootDir(); }
        }

        public string ExeFileName
        {
            get { return _layout.GetCurrentExeFileName(); }
        }

        public string LatestAppDirPath
        {
            get { return _layout.GetLatestAppDirPath(); }
        }

        public string LatestExeFilePath
        {
            get { return _layout.GetLatestExeFilePath(); }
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

        public IEnumerable<string> ShortcutPaths
        {
            get { return _layout.GetShortcutDirPaths(); }
        }

        public IEnumerable<string> LogFilePaths
        {
            // A new two-item array, local log first and system log second, is built on each read.
            get { return new string[]{ _layout.GetLocalLogFilePath(), _layout.GetSystemLogFilePath() }; }
        }

        public IEnumerable<string> MissingShortcutFilePaths
        {
            // Product is recomputed here as well, so the lookup uses the product folder name at
            // the moment of the read.
            get { return _layout.GetMissingShortcutFilePaths(Product); }
        }

        public IEnumerable<string> ExistingShortcutFilePaths
        {
            get { return _layout.GetExistingShortcutFilePaths(Product); }
        }
    }
}
