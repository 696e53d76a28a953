using System.IO;
using System.Reflection;
using Bobcat.Shared.Updates.Operators;

namespace Bobcat.Updater
{
    /// <summary>
    /// Runs in the product root, where the installer copies it as &lt;Product&gt;Updater.exe: checks the
    /// lock, checks for a newer release, installs it, then updates the root's own exes from the
    /// package's Bobcat folder.
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            var rootDirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (new CheckLockFileOperator(rootDirPath).Operate().LockFileInUse)
            {
                return;
            }

            var state = new CheckForUpdatesOperator(rootDirPath).Operate();
            if (!state.UpdatesAvailable)
            {
                return;
            }

            new PerformUpdatesOperator(state).Operate();
            if (Directory.Exists(state.GetUpdateBobcatDirPath()))
            {
                new BobcatUpdateOperator(rootDirPath).Operate();
            }
        }
    }
}
