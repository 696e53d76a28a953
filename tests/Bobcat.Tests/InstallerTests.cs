/*
 * Runs the built Installer.exe from a folder laid out as described in _LayOutInstallerDir and
 * checks the results on disk, in Mono's registry files and in the service records. The product is
 * a compiled recording app that appends its arguments to args.txt, which shows how the installer
 * started it. The tests cover a per-user install, a machine install that starts the service, a
 * second run that installs nothing, and a failing install that must send exactly one Bugsnag
 * notice to a local listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Bobcat.Tests
{
    /// <summary>
    /// The built installer, run in a folder laid out as the README says.
    /// </summary>
    public class InstallerTests
    {
        /// <summary>
        /// "Tool" plus the first 8 hex digits of a new GUID, e.g. Tool3f2a9c1b. This keeps product
        /// names distinct between tests, which matters for the machine uninstall entry under
        /// /etc/mono, since that lies outside _home.
        /// </summary>
        private readonly string _product = "Tool" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string _home = Programs.NewSharedDir();

        /// <summary>
        /// Installer.exe, its config, the config, Tool.1.0.0.full.nupkg and the product's exes.
        /// </summary>
        private string _LayOutInstallerDir()
        {
            var dir = TestFiles.NewDir();
            foreach (var file in new[] { "Installer.exe", "Installer.exe.config" })
            {
                File.Copy(Programs.Built("src/Installer", file), Path.Combine(dir, file));
            }
            File.WriteAllText(Path.Combine(dir, "config.json"),
                $"{{\"releasesFileSourceLocation\":\"file:///releases.json\",\"company\":\"Acme\",\"product\":\"{_product}\",\"appName\":\"{_product}.exe\"}}");
            // The app carries an attribute of the library beside it, which reading its attributes needs.
            var library = Programs.MarkLibrary(Path.Combine(TestFiles.NewDir(), "Marks.dll"));
            // Compiled aware and referencing the Mark library, which is also packed beside it in
            // lib/net48.
            var app = Programs.RecordingApp(Path.Combine(TestFiles.NewDir(), _product + ".exe"), library);
            TestFiles.Nupkg(dir, _product, "1.0.0", new Dictionary<string, byte[]> { { $"lib/net48/{_product}.exe", File.ReadAllBytes(app) }, { "lib/net48/Marks.dll", File.ReadAllBytes(library) } });
            // Distinct contents let a test tell the copied updater apart, as at 542.
            TestFiles.Write(Path.Combine(dir, "Updater.exe"), "updater");
            TestFiles.Write(Path.Combine(dir, "Uninstaller.exe"), "uninstaller");
            // When run, the service script writes "running" to _home/service.txt, and the machine
            // test waits for that file.
            File.WriteAllText(Path.Combine(dir, "Service.exe"), $"#!/bin/sh\necho running > \"{_home}/service.txt\"\n");
            System.Diagnostics.Process.Start("chmod", $"+x \"{Path.Combine(dir, "Service.exe")}\"").WaitForExit();
            return dir;
        }

        /// <summary>
        /// The same environment as AwareAppTests: everything under _home, with the repository's
        /// stubs folder first on PATH.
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
        /// Polls up to 10 s (100 × 100 ms). If the file never appears, ReadAllText throws
        /// FileNotFoundException, which fails the test.
        /// </summary>
        private static string _WaitFor(string path)
        {
            for (var i = 0; i < 100 && !File.Exists(path); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            return File.ReadAllText(path);
        }

        [Fact]
        public void PerUserInstallLaysOutTheRootTellsTheAppAndLaunchesIt()
        {
            // Per-user install, run as the other user when the tests are root; output becomes the
            // assertion message if the app is missing.
            var output = Programs.Run(Path.Combine(_LayOutInstallerDir(), "Installer.exe"), _home, _Environment, asOtherUser: true);
            var root = Path.Combine(_home, ".local", "share", "Acme", _product);
            Assert.True(File.Exists(Path.Combine(root, "app-1.0.0", _product + ".exe")), output);
            Assert.True(File.Exists(Path.Combine(root, "packages", _product + ".1.0.0.full.nupkg")));
            // The updater is copied into the root under the product-prefixed name; the "updater"
            // contents show it is the file from the installer folder.
            Assert.Equal("updater", File.ReadAllText(Path.Combine(root, _product + "Updater.exe")));
            Assert.True(File.Exists(Path.Combine(root, _product + "Uninstaller.exe")));
            // A per-user install doesn't copy Service.exe; only the machine install test expects
            // it.
            Assert.False(File.Exists(Path.Combine(root, _product + "Service.exe")));
            Assert.Contains(_product, File.ReadAllText(Path.Combine(root, "config.json")));
            Assert.Contains("LaunchApplicationOperation", File.ReadAllText(Path.Combine(root, "logs", "bobcat.log")));
            // The per-user uninstall entry is read from Mono's file-backed registry under
            // HOME/.mono, at a lower-cased key "acme.<product>".
            var uninstallEntry = Path.Combine(_home, ".mono", "registry", "CurrentUser", "software", "microsoft", "windows", "currentversion", "uninstall", $"acme.{_product.ToLowerInvariant()}", "values.xml");
            Assert.Contains("1.0.0", File.ReadAllText(uninstallEntry));
            // Told "install" (waited for), then launched with no arguments.
            _WaitFor(Path.Combine(root, "app-1.0.0", "args.txt"));
            System.Threading.Thread.Sleep(500);
            Assert.Equal(new[] { "install", "" }, File.ReadAllLines(Path.Combine(root, "app-1.0.0", "args.txt")));
        }

        [Fact]
        public void MachineInstallGoesUnderProgramFilesAndStartsTheService()
        {
            // Fails at once unless run as root, since the machine install is run as the current
            // user.
            Assert.True(Programs.IsRoot, "the machine install needs root");
            var output = Programs.Run(Path.Combine(_LayOutInstallerDir(), "Installer.exe"), _home, _Environment);
            // The ProgramFiles variable points into _home, so the machine root is there too.
            var root = Path.Combine(_home, "Program Files", "Acme", _product);
            Assert.True(File.Exists(Path.Combine(root, "app-1.0.0", _product + ".exe")), output);
            Assert.True(File.Exists(Path.Combine(root, _product + "Service.exe")));
            // A service record named <product>UpdaterSvc in the SC_SERVICES_DIR folder; it must
            // hold the binPath of the copied Service.exe and a RUNNING state.
            var service = File.ReadAllText(Path.Combine(_home, "services", _product + "UpdaterSvc"));
            Assert.Contains($"binPath={Path.Combine(root, _product + "Service.exe")}", service);
            Assert.Contains("state=RUNNING", service);
            // The script's output file shows the service program was actually started.
            Assert.Equal("running", _WaitFor(Path.Combine(_home, "service.txt")).Trim());
            Assert.Contains("1.0.0", File.ReadAllText($"/etc/mono/registry/LocalMachine/software/microsoft/windows/currentversion/uninstall/acme.{_product.ToLowerInvariant()}/values.xml"));
        }

        [Fact]
        public void ASecondRunFindsTheInstallAndInstallsNothing()
        {
            var installerDir = _LayOutInstallerDir();
            Programs.Run(Path.Combine(installerDir, "Installer.exe"), _home, _Environment, asOtherUser: true);
            var root = Path.Combine(_home, ".local", "share", "Acme", _product);
            // Deleting the cached nupkg means a reinstall by the second run would be visible,
            // because it would put the file back.
            File.Delete(Path.Combine(root, "packages", _product + ".1.0.0.full.nupkg"));

            Programs.Run(Path.Combine(installerDir, "Installer.exe"), _home, _Environment, asOtherUser: true);
            Assert.False(File.Exists(Path.Combine(root, "packages", _product + ".1.0.0.full.nupkg")));
        }

        [Fact]
        public void AFailingInstallSendsOneBugsnagNoticeToTheConfiguredUrl()
        {
            var installerDir = _LayOutInstallerDir();
            // Without config.json the install fails; the notice is expected to report a
            // FileNotFoundException naming that file.
            File.Delete(Path.Combine(installerDir, "config.json"));
            // FreePort only knows the port was free when probed. The trailing slash is required
            // for an HttpListener prefix.
            var url = $"http://127.0.0.1:{Programs.FreePort()}/";
            var configPath = Path.Combine(installerDir, "Installer.exe.config");
            // The replace only takes effect if the shipped config holds the BugsnagNotifyUrl key
            // with an empty value in exactly this form; otherwise no notice arrives and the count
            // check fails.
            File.WriteAllText(configPath, File.ReadAllText(configPath).Replace("key=\"BugsnagNotifyUrl\" value=\"\"", $"key=\"BugsnagNotifyUrl\" value=\"{url}\""));

            var notices = new List<string>();
            using (var listener = new System.Net.HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // Records each request body and closes the response so the sender's POST
                // completes. The loop stops serving once the listener is disposed at the end of
                // the using block.
                var receiving = System.Threading.Tasks.Task.Run(() =>
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        using (var reader = new StreamReader(context.Request.InputStream))
                        {
                            // Locked because the list is also read on the test thread at 609.
                            lock (notices) { notices.Add(reader.ReadToEnd()); }
                        }
                        context.Response.Close();
                    }
                });
                var output = Programs.Run(Path.Combine(installerDir, "Installer.exe"), _home, _Environment, asOtherUser: true);
                // Counted while the listener is still open, after the installer process has ended;
                // exactly one notice must have arrived.
                lock (notices) { Assert.True(notices.Count == 1, output); }
            }
            var notice = Newtonsoft.Json.Linq.JObject.Parse(notices[0]);
            // The notice JSON uses the property names from the Bugsnag.Common interfaces: events,
            // then exceptions, then errorClass, message and stacktrace.
            var error = notice["events"][0]["exceptions"][0];
            Assert.Equal("System.IO.FileNotFoundException", (string)error["errorClass"]);
            Assert.Contains("config.json", (string)error["message"]);
            Assert.NotEmpty(error["stacktrace"]);
        }
    }
}
