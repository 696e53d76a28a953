/*
 * Checks updater rules directly against the shared library, without running the updater. Covered
 * are the lock-file age window, the decision on whether a newer release exists, which app-*
 * folders may be pruned while one of their programs is running, and the order in which temporary
 * paths are deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bobcat.Shared.Models;
using Bobcat.Shared.Updates;
using Bobcat.Shared.Updates.Helpers;
using Bobcat.Shared.Updates.Layouts;
using Bobcat.Shared.Updates.Operations;
using Bobcat.Shared.Updates.States;
using Xunit;

namespace Bobcat.Tests
{
    public class UpdaterRulesTests
    {
        [Fact]
        public void ALockIsInUseForThirtyMinutes()
        {
            var root = TestFiles.NewDir();
            // A new operation and state are built on every call, so each check rereads the .lock
            // file as it stands at that moment.
            bool InUse() => new CheckForLockFileOperation().Consume(new CheckLockFileState(new UpdaterLayout(root))).LockFileInUse;
            Assert.False(InUse());
            var lockFile = Path.Combine(root, ".lock");
            // A timestamp 29 minutes old counts as in use, 31 minutes does not, and text that is
            // not a time does not count as a lock at all.
            File.WriteAllText(lockFile, DateTime.Now.AddMinutes(-29).ToString("MM/dd/yyyy HH:mm:ss tt"));
            Assert.True(InUse());
            File.WriteAllText(lockFile, DateTime.Now.AddMinutes(-31).ToString("MM/dd/yyyy HH:mm:ss tt"));
            Assert.False(InUse());
            File.WriteAllText(lockFile, "not a time");
            Assert.False(InUse());
        }

        [Fact]
        public void AnUpdateIsAvailableOnlyWhenTheLatestReleaseIsNewerThanTheNewestAppDir()
        {
            Releases Latest(string version) => new Releases(new[] { new ReleaseEntry(new Version(version), "file:///x", "sha", 1, DateTime.Now) });
            // 1.10.0 must be taken as newer than 1.9.0, which only holds when versions are
            // compared numerically rather than as strings.
            var appDirs = new[] { "/r/app-1.9.0", "/r/app-1.10.0" };
            Assert.True(new AppDirsAndReleasesUpdateStatusChecker(appDirs, Latest("1.11.0")).GetUpdatesAvailable());
            Assert.False(new AppDirsAndReleasesUpdateStatusChecker(appDirs, Latest("1.10.0")).GetUpdatesAvailable());
            // With no app folders, any listed release counts as an update; with an empty release
            // list, nothing does.
            Assert.True(new AppDirsAndReleasesUpdateStatusChecker(new string[0], Latest("0.1")).GetUpdatesAvailable());
            Assert.False(new AppDirsAndReleasesUpdateStatusChecker(appDirs, new Releases(new ReleaseEntry[0])).GetUpdatesAvailable());
        }

        [Fact]
        public void PruningSparesAnAppDirWhoseExeIsRunning()
        {
            var root = TestFiles.NewDir();
            foreach (var version in new[] { "1.0.0", "1.1.0", "1.2.0", "1.3.0" })
            {
                Directory.CreateDirectory(Path.Combine(root, "app-" + version));
            }
            // The program sleeps for 30 seconds, keeping a process alive from inside app-1.0.0
            // while pruning is checked.
            var exe = Programs.Compile(Path.Combine(root, "app-1.0.0", "Sleeper.exe"), "class S { static void Main() { System.Threading.Thread.Sleep(30000); } }");
            using (var sleeper = System.Diagnostics.Process.Start("mono", $"\"{exe}\""))
            {
                // The one-second pause gives mono time to start the process before the folders are
                // examined.
                System.Threading.Thread.Sleep(1000);
                try
                {
                    // Only app-1.1.0 is expected: app-1.0.0 holds the running exe, and neither
                    // app-1.2.0 nor app-1.3.0 is listed.
                    Assert.Equal(new[] { Path.Combine(root, "app-1.1.0") }, PruningHelper.GetPruneableAppDirs(root));
                }
                finally
                {
                    // Killing in finally keeps a failed assertion from leaving the sleeper
                    // running.
                    sleeper.Kill();
                }
            }
        }

        [Fact]
        public void TempPathsAreDeletedFilesFirst()
        {
            var dir = TestFiles.NewDir();
            var inner = Directory.CreateDirectory(Path.Combine(dir, "a")).FullName;
            var file = TestFiles.Write(Path.Combine(inner, "z.tmp"));
            // The input order is inner folder, outer folder, file; the expectation puts the file
            // first, then the outer folder before the inner one.
            Assert.Equal(new[] { file, dir, inner }, new[] { inner, dir, file }.FilesFirst());
        }
    }
}
