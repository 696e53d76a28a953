using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace Bobcat.Tests
{
    /// <summary>
    /// The built updater, run as another user in an installed root that the test lays out.
    /// </summary>
    public class UpdaterTests
    {
        /// <summary>
        /// Field initializers run before the constructor body, so _home already exists when _root
        /// is built from it.
        /// </summary>
        private readonly string _home = Programs.NewSharedDir();
        private readonly string _root;
        private readonly string _publishDir = TestFiles.NewDir();

        public UpdaterTests()
        {
            _root = Path.Combine(_home, "Acme", "Tool");
            // TestFiles.Write creates the root folders and a placeholder file, which the copy then
            // overwrites.
            File.Copy(Programs.Built("src/Bobcat/Updater", "Updater.exe"), TestFiles.Write(Path.Combine(_root, "ToolUpdater.exe")), true);
            Programs.Compile(Path.Combine(_root, "ToolUninstaller.exe"), "class U { static void Main() {} }", version: "1.0.0.0");
            foreach (var version in new[] { "0.8.0", "0.9.0", "1.0.0" })
            {
                Programs.RecordingApp(Path.Combine(Directory.CreateDirectory(Path.Combine(_root, $"app-{version}")).FullName, "Tool.exe"));
                TestFiles.Nupkg(Directory.CreateDirectory(Path.Combine(_root, "packages")).FullName, "Tool", version, new Dictionary<string, byte[]> { { "lib/net48/Tool.exe", new byte[] { 1 } } });
            }
            _WriteConfig(new Uri(Path.Combine(_publishDir, "releases.json")).AbsoluteUri);
            // Sharing happens last, once every file under the home is in place.
            Programs.Share(_home);
        }

        /// <summary>
        /// The doubled braces in the interpolated string produce literal JSON braces.
        /// </summary>
        private void _WriteConfig(string releasesLocation) => File.WriteAllText(Path.Combine(_root, "config.json"),
            $"{{\"releasesFileSourceLocation\":\"{releasesLocation}\",\"company\":\"Acme\",\"product\":\"Tool\",\"appName\":\"Tool.exe\"}}");

        /// <summary>
        /// Packs Tool.&lt;version&gt; (the app, and a Bobcat folder when given) and lists it alone in
        /// releases.json.
        /// </summary>
        private string _Publish(string version, byte[] bobcatUninstaller = null, string sha1 = null)
        {
            // The packed Tool.exe is the same recording program installed in app-1.0.0, so a newly
            // installed version behaves the same way.
            var files = new Dictionary<string, byte[]> { { "lib/net48/Tool.exe", File.ReadAllBytes(Path.Combine(_root, "app-1.0.0", "Tool.exe")) } };
            if (bobcatUninstaller != null)
            {
                files.Add("Bobcat/ToolUninstaller.exe", bobcatUninstaller);
            }
            var nupkg = TestFiles.Nupkg(_publishDir, "Tool", version, files);
            // The listed checksum is the package's computed SHA-1 unless the caller passes one,
            // and filesize is the real length of the package on disk.
            File.WriteAllText(Path.Combine(_publishDir, "releases.json"), $"{{\"releases\":[{{\"version\":\"{version}\",\"nupkgFileSourceLocation\":\"{new Uri(nupkg).AbsoluteUri}\","
                + $"\"sha1\":\"{sha1 ?? Bobcat.Shared.Encryption.CalculateSHA1(nupkg)}\",\"filesize\":{new FileInfo(nupkg).Length},\"datePublished\":\"2026-12-01T00:00:00\"}}]}}");
            return nupkg;
        }

        /// <summary>
        /// HOME and TMPDIR both point at the shared home, so what the updater writes under them
        /// lands where the tests look, such as the .mono registry and the Bobcat folder.
        /// </summary>
        private string _RunUpdater() => Programs.Run(Path.Combine(_root, "ToolUpdater.exe"), _root,
            new Dictionary<string, string> { { "HOME", _home }, { "TMPDIR", _home } }, asOtherUser: true);

        /// <summary>
        /// Folder names are sorted so they can be compared with an expected array.
        /// </summary>
        private string[] _AppDirs() => Directory.GetDirectories(_root, "app-*").Select(Path.GetFileName).OrderBy(name => name).ToArray();

        [Fact]
        public void AFreshLockStopsTheRun()
        {
            _Publish("1.1.0");
            // A 29-minute-old lock is inside the window the rules test shows as in use, so the run
            // ends early with exit 0 and installs nothing.
            File.WriteAllText(Path.Combine(_root, ".lock"), DateTime.Now.AddMinutes(-29).ToString("MM/dd/yyyy HH:mm:ss tt"));
            var output = _RunUpdater();
            Assert.StartsWith("exit 0", output);
            Assert.DoesNotContain("app-1.1.0", _AppDirs());
        }

        [Fact]
        public async System.Threading.Tasks.Task NoNewerReleaseOverFileOrHttpChangesNothing()
        {
            // Publishing 1.0.0, the same as the newest app folder, means no update is available.
            _Publish("1.0.0");
            Assert.StartsWith("exit 0", _RunUpdater());
            // Removing any .lock left by the first run keeps the second run from being stopped by
            // a fresh lock.
            File.Delete(Path.Combine(_root, ".lock"));

            using (var listener = new HttpListener())
            {
                var url = $"http://127.0.0.1:{Programs.FreePort()}/";
                listener.Prefixes.Add(url);
                listener.Start();
                // The listener answers a single request with the current releases.json bytes.
                var serving = listener.GetContextAsync().ContinueWith(context =>
                {
                    var bytes = File.ReadAllBytes(Path.Combine(_publishDir, "releases.json"));
                    context.Result.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Result.Response.Close();
                });
                _WriteConfig(url + "releases.json");
                var output = _RunUpdater();
                // If no request arrives within 5 seconds, the assertion fails and shows the
                // updater output, which proves the release list was fetched over HTTP.
                Assert.True(await System.Threading.Tasks.Task.WhenAny(serving, System.Threading.Tasks.Task.Delay(5000)) == serving, output);
            }
            Assert.Equal(new[] { "app-0.8.0", "app-0.9.0", "app-1.0.0" }, _AppDirs());
            Assert.Contains("CompareVersionsOperation", File.ReadAllText(Path.Combine(_root, "logs", "bobcat.log")));
        }

        [Fact]
        public void ANewerReleaseIsInstalledAndOldVersionsArePruned()
        {
            _Publish("1.1.0");
            var output = _RunUpdater();
            Assert.True(File.Exists(Path.Combine(_root, "app-1.1.0", "Tool.exe")), output);
            // Installing 1.1.0 leaves only the two newest app folders; app-0.8.0 and app-0.9.0 are
            // pruned, and their packages with them.
            Assert.Equal(new[] { "app-1.0.0", "app-1.1.0" }, _AppDirs());
            Assert.Equal(new[] { "Tool.1.0.0.full.nupkg", "Tool.1.1.0.full.nupkg" }, Directory.GetFiles(Path.Combine(_root, "packages")).Select(Path.GetFileName).OrderBy(n => n));
            // The uninstall entry is read from mono's file-backed registry under the test home.
            var uninstallEntry = File.ReadAllText(Path.Combine(_home, ".mono", "registry", "CurrentUser", "software", "microsoft", "windows", "currentversion", "uninstall", "acme.tool", "values.xml"));
            Assert.Contains(">1.1.0<", uninstallEntry);
            Assert.Contains(Path.Combine(_root, "app-1.1.0", "app.ico"), uninstallEntry);
            // Only .log files may remain in the home's Bobcat/Acme/Tool folder after the run.
            Assert.DoesNotContain(Directory.GetFileSystemEntries(Path.Combine(_home, "Bobcat", "Acme", "Tool")), path => !path.EndsWith(".log"));
            // Polls up to 5 seconds (50 × 100 ms) for args.txt, because the restarted app may
            // write it after the updater has returned.
            for (var i = 0; i < 50 && !File.Exists(Path.Combine(_root, "app-1.1.0", "args.txt")); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.Equal("update", File.ReadAllText(Path.Combine(_root, "app-1.1.0", "args.txt")).Trim());
        }

        [Fact]
        public void AWrongChecksumIsRefused()
        {
            // A fixed SHA-1 is listed instead of the computed one.
            _Publish("1.1.0", sha1: "0000000000000000000000000000000000000000");
            var output = _RunUpdater();
            Assert.DoesNotContain("app-1.1.0", _AppDirs());
            // The refusal message may appear in the process output or in the log, so both are
            // searched together.
            Assert.Contains("invalid checksum", output + File.ReadAllText(Path.Combine(_root, "logs", "bobcat.log")));
        }

        [Fact]
        public void ANewerUninstallerInTheBobcatFolderReplacesTheRoots()
        {
            var newer = Programs.Compile(Path.Combine(TestFiles.NewDir(), "ToolUninstaller.exe"), "class U { static void Main() {} }", version: "2.0.0.0");
            _Publish("1.1.0", bobcatUninstaller: File.ReadAllBytes(newer));
            var output = _RunUpdater();
            Assert.Equal(new Version(2, 0, 0, 0), System.Reflection.AssemblyName.GetAssemblyName(Path.Combine(_root, "ToolUninstaller.exe")).Version);
            Assert.False(Directory.Exists(Path.Combine(_root, "Bobcat")), output);
        }
    }
}
