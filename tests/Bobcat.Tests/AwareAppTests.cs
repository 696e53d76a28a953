/*
 * End-to-end tests of the example AwareApp. _Install packs the built example into a 1.0.0 nupkg
 * beside the built Installer.exe and Updater.exe, then runs the installer under Mono in a fresh
 * shared HOME. The update test then publishes a 1.1.0 release through releases.json and runs the
 * updater that the installer left in the install root. Shortcut and pin files are checked either
 * as text or through ShortcutHelper. xUnit makes a new instance for each test, so every test gets
 * its own _home and _publishDir.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Bobcat.Tests
{
    /// <summary>
    /// The example aware app, packed and installed by the built installer, then updated by the
    /// installed updater.
    /// </summary>
    public class AwareAppTests
    {
        /// <summary>
        /// Shared so that the installer and updater, run as the other user, can write under it; it
        /// also serves as HOME, TMPDIR and the parent of Program Files and the services folder.
        /// </summary>
        private readonly string _home = Programs.NewSharedDir();
        private readonly string _publishDir = TestFiles.NewDir();
        /// <summary>
        /// Per-user install root under HOME: .local/share, then the company and product that
        /// _Install puts in config.json (Acme, AwareApp).
        /// </summary>
        private string _Root => Path.Combine(_home, ".local", "share", "Acme", "AwareApp");
        private string _DesktopShortcut => Path.Combine(_home, "Desktop", "AwareApp.lnk");
        /// <summary>
        /// Taskbar pin folder under HOME; only the update test creates links here, and the updater
        /// is expected to repoint some of them.
        /// </summary>
        private string _PinsDir => Path.Combine(_home, ".config", "Microsoft", "Internet Explorer", "Quick Launch", "User Pinned", "TaskBar");

        /// <summary>
        /// A new dictionary on each read. Putting the repository's stubs folder first on PATH means
        /// programs found there win over same-named ones on the inherited PATH.
        /// </summary>
        private IDictionary<string, string> _Environment => new Dictionary<string, string>
        {
            { "HOME", _home },
            { "TMPDIR", _home },
            { "ProgramFiles", Path.Combine(_home, "Program Files") },
            { "PATH", Path.Combine(Programs.RepoRoot, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH") },
            { "SC_SERVICES_DIR", Path.Combine(_home, "services") }
        };

        /// <summary>
        /// Returns the nupkg path that TestFiles.Nupkg writes into dir. The icon entry exists so
        /// the shortcut's IconPath can point at app-&lt;version&gt;/app.ico.
        /// </summary>
        private string _Pack(string dir, string version) => TestFiles.Nupkg(dir, "AwareApp", version, new Dictionary<string, byte[]>
        {
            { "lib/net48/AwareApp.exe", File.ReadAllBytes(Programs.Built("examples/AwareApp", "AwareApp.exe")) },
            { "lib/net48/app.ico", new byte[] { 0, 0, 1, 0 } }
        });

        /// <summary>
        /// Lays out a fresh installer folder with the built Installer.exe, its config and
        /// Updater.exe, a written Uninstaller.exe, a shell-script Service.exe and config.json, then
        /// packs the 1.0.0 nupkg into the same folder. machine=false runs the installer as the
        /// other user; machine=true runs it as the current user, which must be root.
        /// </summary>
        private void _Install(bool machine = false)
        {
            var dir = TestFiles.NewDir();
            foreach (var file in new[] { "Installer.exe", "Installer.exe.config" })
            {
                File.Copy(Programs.Built("src/Installer", file), Path.Combine(dir, file));
            }
            File.Copy(Programs.Built("src/Bobcat/Updater", "Updater.exe"), Path.Combine(dir, "Updater.exe"));
            TestFiles.Write(Path.Combine(dir, "Uninstaller.exe"));
            File.WriteAllText(Path.Combine(dir, "Service.exe"), "#!/bin/sh\n");
            // WaitForExit makes sure the execute bit is set before the installer can copy the
            // script.
            System.Diagnostics.Process.Start("chmod", $"+x \"{Path.Combine(dir, "Service.exe")}\"").WaitForExit();
            // The releases file goes in _publishDir, but only the update test ever writes it; the
            // install works from the nupkg packed into the installer folder.
            var releases = Path.Combine(_publishDir, "releases.json");
            File.WriteAllText(Path.Combine(dir, "config.json"),
                $"{{\"releasesFileSourceLocation\":\"{new Uri(releases).AbsoluteUri}\",\"company\":\"Acme\",\"product\":\"AwareApp\",\"appName\":\"AwareApp.exe\"}}");
            _Pack(dir, "1.0.0");
            // A machine install fails here, before the installer runs, unless the tests run as
            // root.
            Assert.True(!machine || Programs.IsRoot, "the machine install needs root");
            // The working folder is _home; with asOtherUser, Programs.Run drops to uid/gid 65534
            // when the tests run as root.
            Programs.Run(Path.Combine(dir, "Installer.exe"), _home, _Environment, asOtherUser: !machine);
        }

        private static string _Target(string lnk) => Bobcat.Shared.Helpers.ShortcutHelper.GetTargetPath(lnk);

        [Fact]
        public void InstallCreatesTheShortcutsToTheInstalledApp()
        {
            _Install();
            // Read as text because the ShellLink used here saves a link as Name=value lines, one
            // each for Target, Description and IconPath.
            var link = File.ReadAllText(_DesktopShortcut);
            Assert.Contains($"Target={Path.Combine(_Root, "app-1.0.0", "AwareApp.exe")}", link);
            Assert.Contains($"IconPath={Path.Combine(_Root, "app-1.0.0", "app.ico")}", link);
            Assert.Contains("Description=AwareApp", link);
        }

        [Fact]
        public void MachineInstallCreatesTheShortcutsInTheWorkingFolder()
        {
            _Install(machine: true);
            var target = Path.Combine(_home, "Program Files", "Acme", "AwareApp", "app-1.0.0", "AwareApp.exe");
            // After a machine install, shortcuts are expected in the working folder (_home) and in
            // its Programs subfolder, both pointing into the Program Files root.
            Assert.Equal(target, _Target(Path.Combine(_home, "Programs", "AwareApp.lnk")));
            Assert.Equal(target, _Target(Path.Combine(_home, "AwareApp.lnk")));
        }

        [Fact]
        public void UpdateRepointsTheShortcutsAndTheProductsPinsOnly()
        {
            // Four pins test which links the update repoints: the product's own pin, another
            // product's pin, a sibling whose root is _Root with "Beta" appended, and the product's
            // root spelled in upper case. Only the first and last should move, so the match is on
            // the whole root and ignores case, not a bare prefix.
            _Install();
            var pin = Path.Combine(_PinsDir, "AwareApp.lnk");
            var otherPin = Path.Combine(_PinsDir, "Other.lnk");
            var siblingPin = Path.Combine(_PinsDir, "AwareAppBeta.lnk");
            var upperCasePin = Path.Combine(_PinsDir, "AWAREAPP.lnk");
            Bobcat.Shared.Helpers.ShortcutHelper.Create(pin, Path.Combine(_Root, "app-1.0.0", "AwareApp.exe"), "AwareApp", "");
            Bobcat.Shared.Helpers.ShortcutHelper.Create(otherPin, "/opt/Other/app-1.0.0/Other.exe", "Other", "");
            Bobcat.Shared.Helpers.ShortcutHelper.Create(siblingPin, Path.Combine(_Root + "Beta", "app-1.0.0", "AwareApp.exe"), "AwareAppBeta", "");
            Bobcat.Shared.Helpers.ShortcutHelper.Create(upperCasePin, Path.Combine(_Root.ToUpperInvariant(), "APP-1.0.0", "AWAREAPP.EXE"), "AwareApp", "");
            // Publishes 1.1.0. The entry gives the nupkg as a file URI, together with its SHA1 and
            // byte size.
            var nupkg = _Pack(_publishDir, "1.1.0");
            File.WriteAllText(Path.Combine(_publishDir, "releases.json"), $"{{\"releases\":[{{\"version\":\"1.1.0\",\"nupkgFileSourceLocation\":\"{new Uri(nupkg).AbsoluteUri}\","
                + $"\"sha1\":\"{Bobcat.Shared.Encryption.CalculateSHA1(nupkg)}\",\"filesize\":{new FileInfo(nupkg).Length},\"datePublished\":\"2026-12-01T00:00:00\"}}]}}");
            // Shared again because the pins above were created by the test process and the
            // updater, run as the other user, must rewrite them.
            Programs.Share(_home);

            // The installer places the updater in the root under the product-prefixed name
            // AwareAppUpdater.exe.
            var output = Programs.Run(Path.Combine(_Root, "AwareAppUpdater.exe"), _Root, _Environment, asOtherUser: true);
            var newTarget = Path.Combine(_Root, "app-1.1.0", "AwareApp.exe");
            // Polls at most 100 times, 100 ms apart (10 s), until both the product pin and the
            // upper-case pin show the new target; the asserts below run whether or not that
            // happened.
            for (var i = 0; i < 100 && (_Target(pin) != newTarget || _Target(upperCasePin) != newTarget); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            // The updater's output is the assertion message, so a failure shows its exit code and
            // output.
            Assert.True(newTarget == _Target(_DesktopShortcut), output);
            Assert.Contains($"IconPath={Path.Combine(_Root, "app-1.1.0", "app.ico")}", File.ReadAllText(_DesktopShortcut));
            Assert.Equal(newTarget, _Target(pin));
            Assert.Equal("/opt/Other/app-1.0.0/Other.exe", _Target(otherPin));
            Assert.Equal(Path.Combine(_Root + "Beta", "app-1.0.0", "AwareApp.exe"), _Target(siblingPin));
            Assert.Equal(newTarget, _Target(upperCasePin));
        }
    }
}
