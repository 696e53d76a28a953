/*
 * In-process checks of the shared rules used by the installer and updater. They cover version
 * parsing from app folders and nupkg names, SHA1, validation of config and release entries, the
 * release list, nupkg extraction, pruning, file and folder validators, reading file URIs, and
 * alerting aware executables. Only the last test runs a compiled program; the others call the
 * helpers directly on temp files or plain path strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Bobcat.Shared;
using Bobcat.Shared.Contexts;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Models;
using Bobcat.Shared.Updates.Helpers;
using Bobcat.Shared.Validation;
using Xunit;

namespace Bobcat.Tests
{
    public class SharedRulesTests
    {
        [Fact]
        public void VersionsComeFromAppDirsAndNupkgNames()
        {
            // Version parts compare as numbers: app-1.10.0 gives 1.10.0. "app-beta" has no
            // version, and "packages" lacks the app- prefix.
            Assert.Equal(new Version(1, 10, 0), VersionHelper.FromAppDir(Path.Combine("root", "app-1.10.0")));
            Assert.True(VersionHelper.IsAppDir("app-2.0"));
            Assert.False(VersionHelper.IsAppDir("app-beta"));
            Assert.False(VersionHelper.IsAppDir("packages"));
            // The version is taken from the part just before ".full.nupkg", so the dot inside the
            // id "Acme.Tool" doesn't disturb it; a name with no version is not a nupkg.
            Assert.Equal(new Version(3, 2, 1), VersionHelper.FromNupkgFile("/p/Acme.Tool.3.2.1.full.nupkg"));
            Assert.False(VersionHelper.IsNupkg("Acme.Tool.nupkg"));
        }

        [Fact]
        public void Sha1OfAFileIsLowercaseHex()
        {
            var path = TestFiles.Write(Path.Combine(TestFiles.NewDir(), "abc.txt"), "abc");
            // The expected value is the SHA-1 of the three bytes "abc", written as 40 lowercase
            // hex digits with no separators.
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Encryption.CalculateSHA1(path));
        }

        [Fact]
        public void ConfigRejectsBlankFieldsAndNamesEachOne()
        {
            // company is whitespace only and product is empty; both are named in backticks in one
            // message, while appName is not. So whitespace counts as blank, and every blank field
            // is reported, not just the first.
            var json = "{\"releasesFileSourceLocation\":\"file:///r.json\",\"company\":\" \",\"product\":\"\",\"appName\":\"App.exe\"}";
            var exception = Assert.Throws<ValidationException>(() => Config.FromJson(json));
            Assert.Contains("`company`", exception.Message);
            Assert.Contains("`product`", exception.Message);
            Assert.DoesNotContain("`appName`", exception.Message);

            // Order matters. First " " becomes "Acme"; after that, the only "" left in the text is
            // product's value, which becomes "Tool".
            var config = Config.FromJson(json.Replace("\" \"", "\"Acme\"").Replace("\"\"", "\"Tool\""));
            Assert.Equal("Tool", config.Product);
        }

        [Fact]
        public void ReleaseEntryRejectsDefaultVersionAndEmptySize()
        {
            // A default Version (0.0) and a size of 0 are both reported in the same exception.
            var exception = Assert.Throws<ValidationException>(() => new ReleaseEntry(new Version(), "file:///a.nupkg", "sha", 0, DateTime.Now));
            Assert.Contains("`version`", exception.Message);
            Assert.Contains("`fileSize`", exception.Message);
        }

        [Fact]
        public void ReleaseEntryFromNupkgFileTakesVersionChecksumAndSize()
        {
            var dir = TestFiles.NewDir();
            // "package" is 7 characters, so FileSize is 7. Version 1.4.0 comes from the file name,
            // and AppDirName is "app-" plus that version.
            var nupkg = TestFiles.Write(Path.Combine(dir, "Tool.1.4.0.full.nupkg"), "package");
            var entry = ReleaseEntry.FromNupkgFile(nupkg, "http://host/Tool.1.4.0.full.nupkg");
            Assert.Equal(new Version(1, 4, 0), entry.Version);
            Assert.Equal(Encryption.CalculateSHA1(nupkg), entry.SHA1);
            Assert.Equal(7, entry.FileSize);
            Assert.Equal("app-1.4.0", entry.AppDirName);
        }

        [Fact]
        public void ReleasesLatestIsTheHighestVersionAndWithKeepsAnExistingVersion()
        {
            // Size 1 keeps the entries valid, since a size of 0 is rejected (see 781).
            ReleaseEntry Entry(string version, string sha1) => new ReleaseEntry(new Version(version), "file:///x", sha1, 1, DateTime.Now);
            var releases = new Releases(new[] { Entry("1.10.0", "a"), Entry("1.9.0", "b") });
            // Latest is the highest Version: 1.10.0 beats 1.9.0, which would win if compared as
            // text.
            Assert.Equal(new Version(1, 10, 0), releases.Latest.Version);
            // With gives back the same instance when the version is already listed, even with a
            // different sha1; a new version gives a list of three.
            Assert.Same(releases, Releases.With(releases, Entry("1.9.0", "c")));
            Assert.Equal(3, Releases.With(releases, Entry("2.0", "d")).All.Count());
            Assert.Null(new Releases(new ReleaseEntry[0]).Latest);
        }

        [Fact]
        public void NupkgExtractTakesLibFilesAndRefusesPathsOutsideTheDestination()
        {
            var dir = TestFiles.NewDir();
            // Only the lib/net48 entries are extracted, keeping their subfolders relative to
            // lib/net48; the Bobcat/ entry is left out.
            var nupkg = TestFiles.Nupkg(dir, "Tool", "1.0.0", new Dictionary<string, byte[]>
            {
                { "lib/net48/Tool.exe", Encoding.UTF8.GetBytes("exe") },
                { "lib/net48/sub/data.txt", Encoding.UTF8.GetBytes("data") },
                { "Bobcat/ToolUninstaller.exe", Encoding.UTF8.GetBytes("u") }
            });
            var dest = Path.Combine(dir, "app-1.0.0");
            NupkgHelper.Extract(nupkg, dest);
            Assert.Equal("exe", File.ReadAllText(Path.Combine(dest, "Tool.exe")));
            Assert.True(File.Exists(Path.Combine(dest, "sub", "data.txt")));
            Assert.False(File.Exists(Path.Combine(dest, "ToolUninstaller.exe")));

            // A target path that climbs out with ".." must throw IOException, and nothing may be
            // written in the parent folder.
            var outside = new NuGet.PhysicalPackageFile { SourcePath = nupkg, TargetPath = Path.Combine("..", "escaped.txt") };
            Assert.Throws<IOException>(() => NupkgHelper.Copy(outside, dest));
            Assert.False(File.Exists(Path.Combine(dir, "escaped.txt")));
        }

        [Fact]
        public void PruningKeepsTheTwoNewest()
        {
            // Non-app "packages" is ignored. The two newest, 1.10.0 and 1.9.0, are kept, and the
            // rest come back newest first: 1.2.0, then 0.9.
            var dirs = new[] { "/r/app-1.9.0", "/r/app-1.10.0", "/r/app-1.2.0", "/r/packages", "/r/app-0.9" };
            Assert.Equal(new[] { "/r/app-1.2.0", "/r/app-0.9" }, PruningHelper.GetPruneableAppDirs(dirs));
            var nupkgs = new[] { "T.1.0.0.full.nupkg", "T.3.0.0.full.nupkg", "T.2.0.0.full.nupkg", "notes.txt" };
            // notes.txt is ignored; 3.0.0 and 2.0.0 are kept, leaving only 1.0.0 to prune.
            Assert.Equal(new[] { "T.1.0.0.full.nupkg" }, PruningHelper.GetPruneableNupkgFiles(nupkgs));
        }

        [Fact]
        public void FileAndDirectoryValidatorsListOnlyWhatIsMissing()
        {
            var dir = TestFiles.NewDir();
            var present = TestFiles.Write(Path.Combine(dir, "present.txt"));
            var missing = Path.Combine(dir, "missing.txt");
            // The validator takes a function from state to paths; here the state is ignored.
            var files = new FilesExistStateValidator<TestState>(st => new[] { present, missing });
            Assert.False(files.Validate(new TestState()));
            var message = files.GetFailureMessage(new TestState());
            Assert.StartsWith("Unable to find the following files:", message);
            Assert.Contains(missing, message);
            Assert.DoesNotContain(present, message);
            // A folder path doesn't pass the files validator, but does pass the directories
            // validator.
            Assert.False(new FilesExistStateValidator<TestState>(st => dir).Validate(new TestState()));
            Assert.True(new DirectoriesExistStateValidator<TestState>(st => dir).Validate(new TestState()));
        }

        [Fact]
        public void AnEarlierInstallIsAFolderHoldingTheUninstallerAndTheConfig()
        {
            var dir = TestFiles.NewDir();
            // With only the product-prefixed uninstaller in the folder, Validate is false; it
            // turns true once the config file is there too.
            var validator = new DirectoriesAreEmptyValidator<TestState>(st => dir);
            TestFiles.Write(Path.Combine(dir, "Tool" + Constants.UninstallerExe));
            Assert.False(validator.Validate(new TestState()));
            TestFiles.Write(Path.Combine(dir, Constants.Config));
            Assert.True(validator.Validate(new TestState()));
        }

        [Fact]
        public void LocalOrRemoteFileHelperReadsAndCopiesFileUris()
        {
            var dir = TestFiles.NewDir();
            var entry = new ReleaseEntry(new Version(2, 0), "file:///x", "sha", 1, DateTime.Now);
            var releasesPath = Path.Combine(dir, "releases.json");
            // Round trip: written with WriteToJsonFile, then read back through its file URI.
            new Releases(new[] { entry }).WriteToJsonFile(releasesPath);
            var uri = new Uri(releasesPath).AbsoluteUri;
            Assert.Equal(new Version(2, 0), LocalOrRemoteFileHelper.Get<Releases>(uri).Latest.Version);

            var copy = Path.Combine(dir, "sub", "copy.json");
            // The sub folder doesn't exist yet, so the copy has to create it.
            LocalOrRemoteFileHelper.DownloadOrCopy(uri, copy);
            Assert.Equal(File.ReadAllText(releasesPath), File.ReadAllText(copy));
            // An ftp URI is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => LocalOrRemoteFileHelper.Get<Releases>("ftp://host/releases.json"));
        }

        [Fact]
        public void AwareExesGetTheOperationInfoAsOneJsonArgument()
        {
            var root = TestFiles.NewDir();
            // The recording app is compiled aware and sits in an app-1.0.0 folder under root.
            var appDir = Directory.CreateDirectory(Path.Combine(root, "app-1.0.0")).FullName;
            Programs.RecordingApp(Path.Combine(appDir, "App.exe"));
            var args = Path.Combine(appDir, "args.txt");
            var info = new Bobcat.Shared.Info.OperationInfo(new Bobcat.Shared.Updates.Operations.CheckForLockFileOperation()) { Message = "Updated to 1.1.0" };
            BobcatAware.AlertAwareExecutables(root, info);
            // The app writes its whole line, ending in "\n", in one append, so a trailing newline
            // means the line is complete. Waits at most 10 s.
            for (var i = 0; i < 100 && !(File.Exists(args) && File.ReadAllText(args).EndsWith("\n")); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            var recorded = File.ReadAllText(args);
            // The recorded line is "info", "-b" and then the JSON, joined by spaces; the rest must
            // parse as JSON carrying the same Message.
            Assert.StartsWith("info -b ", recorded);
            Assert.Equal(info.Message, (string)Newtonsoft.Json.Linq.JObject.Parse(recorded.Substring("info -b ".Length))["Message"]);
        }

        /// <summary>
        /// The generic validators need a State type; none of the validators built here read it.
        /// </summary>
        public class TestState : State
        {
        }
    }
}
