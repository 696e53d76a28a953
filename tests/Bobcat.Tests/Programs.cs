using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using Xunit;

namespace Bobcat.Tests
{
    /// <summary>
    /// Runs the built programs under Mono, as root or as another user (nobody, with its own HOME).
    /// </summary>
    public static class Programs
    {
        public static readonly string RepoRoot = _FindRepoRoot(AppDomain.CurrentDomain.BaseDirectory);

        /// <summary>
        /// The built exe of a program, from the same configuration as the tests.
        /// </summary>
        public static string Built(string projectDir, string exeName)
        {
            var configuration = Path.GetFileName(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')));
            return Path.Combine(RepoRoot, projectDir, "bin", configuration, "net48", exeName);
        }

        public static bool IsRoot => Environment.UserName == "root";

        /// <summary>
        /// A folder that the other user can write in too.
        /// </summary>
        public static string NewSharedDir() => Share(TestFiles.NewDir());

        /// <summary>
        /// Lets the other user write in a folder and all it holds.
        /// </summary>
        public static string Share(string dir)
        {
            Process.Start("chmod", $"-R a+rwX \"{dir}\"").WaitForExit();
            return dir;
        }

        public static int FreePort()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public static string Run(string exe, string workDir, IDictionary<string, string> environment, bool asOtherUser = false, params string[] args)
        {
            var command = new List<string>();
            if (asOtherUser && IsRoot)
            {
                command.AddRange(new[] { "setpriv", "--reuid=65534", "--regid=65534", "--clear-groups" });
            }
            command.Add("env");
            command.AddRange(environment.Select(kvp => $"{kvp.Key}={kvp.Value}"));
            command.AddRange(new[] { "mono", exe });
            command.AddRange(args);
            var startInfo = new ProcessStartInfo(command[0], string.Join(" ", command.Skip(1).Select(_Quote)))
            {
                WorkingDirectory = workDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var process = Process.Start(startInfo))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                Assert.True(process.WaitForExit(120000), "the program did not end in two minutes");
                return $"exit {process.ExitCode}{Environment.NewLine}{output.Result}{error.Result}";
            }
        }

        /// <summary>
        /// Compiles a small program (a library where the path ends in .dll); with aware, it is marked BobcatAware.
        /// </summary>
        public static string Compile(string exePath, string source, bool aware = false, string version = "1.0.0.0", params string[] references)
        {
            var attributes = $"[assembly: System.Reflection.AssemblyVersion(\"{version}\")]" + (aware ? "[assembly: System.Reflection.AssemblyMetadata(\"BobcatAware\", \"BobcatAware\")]" : "");
            using (var compiler = new CSharpCodeProvider())
            {
                var results = compiler.CompileAssemblyFromSource(new CompilerParameters(new[] { "System.dll", "System.Core.dll" }.Concat(references).ToArray(), exePath) { GenerateExecutable = !exePath.EndsWith(".dll") }, attributes + source);
                Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>()));
            }
            return exePath;
        }

        /// <summary>
        /// An app that appends its arguments to args.txt beside itself; with a library, it carries the library's Mark attribute.
        /// </summary>
        public static string RecordingApp(string exePath, params string[] library) => Compile(exePath, (library.Any() ? "[assembly: Mark]" : "")
            + "class App { static void Main(string[] args) { System.IO.File.AppendAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, \"args.txt\"), string.Join(\" \", args) + \"\\n\"); } }", aware: true, references: library);

        /// <summary>
        /// A library that defines the Mark attribute.
        /// </summary>
        public static string MarkLibrary(string dllPath) => Compile(dllPath, "public class MarkAttribute : System.Attribute {}");

        private static string _Quote(string arg) => "\"" + arg.Replace("\"", "\\\"") + "\"";

        private static string _FindRepoRoot(string dir) => File.Exists(Path.Combine(dir, "Shared.props")) ? dir : _FindRepoRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
    }
}
