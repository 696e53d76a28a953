/*
 * Finds and launches helper executables that ship beside the newest app folder under a root
 * directory, passing each a verb and a quoted JSON payload. The AlertAwareExecutables overloads
 * build the argument string, then pick the highest-versioned app folder. Each .exe in that folder
 * is inspected by reflection-only loading, and every one marked with an AssemblyMetadataAttribute
 * whose arguments include "BobcatAware" is started with the same arguments. The shared field
 * _awareDirPath must be set before any assembly is inspected, because the resolve handler
 * registered in the static constructor looks for dependencies in that folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Bobcat.Shared.Info;

namespace Bobcat.Shared.Helpers {
    internal static class BobcatAware {
        static BobcatAware() {
            // Registering here ensures dependencies of inspected executables can be resolved
            // before any reflection-only load in _IsBobcatAware runs.
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += CurrentDomain_ReflectionOnlyAssemblyResolve;
        }

        public static void AlertAwareExecutablesBlocking(string rootDir, string args) {
            var processes = _AlertAwareExecutables(rootDir, args);
            _BlockOnProcesses(processes);
            // Disposal only happens after every process has exited, so the blocking form releases
            // the Process handles last.
            _DisposeProcesses(processes);
        }

        public static void AlertAwareExecutablesNonBlocking(string rootDir, string args) {
            _DisposeProcesses(_AlertAwareExecutables(rootDir, args));
        }

        private static IEnumerable<Process> _AlertAwareExecutables(string rootDir, string args) {
            return _StartAllProcesses(_SenseAwareExecutables(Path.Combine(rootDir, _GetLatestAppDirName(rootDir))), args);
        }

        private static string _GetLatestAppDirName(string rootDir) {
            // When no subfolder qualifies, DefaultIfEmpty makes the empty name the only candidate,
            // so the caller's Path.Combine yields rootDir itself and the executables are looked
            // for there.
            return _GetAppDirNames(rootDir)
                .OrderByDescending(appFolder => VersionHelper.FromAppDir(appFolder))
                .First();
        }

        private static IEnumerable<string> _GetAppDirNames(string rootDir) {
            return Directory
                .EnumerateDirectories(rootDir)
                .Where(VersionHelper.IsAppDir)
                .DefaultIfEmpty(string.Empty);
        }

        /// <summary>
        /// The serialized info follows "-b" quoted, so the receiver gets the indented JSON as one
        /// argument.
        /// </summary>
        public static void AlertAwareExecutables(string rootDir, OperationInfo info) {
            var args = string.Format("info -b {0}", _QuoteArgument(JsonHelper.Serialize(info)));

            AlertAwareExecutablesNonBlocking(rootDir, args);
        }

        /// <summary>
        /// Same shape as the info overload, but the receiver gets the "validationfailure" verb.
        /// </summary>
        public static void AlertAwareExecutables(string rootDir, ValidationFailureOperationInfo info) {
            var args = string.Format("validationfailure -b {0}", _QuoteArgument(JsonHelper.Serialize(info)));

            AlertAwareExecutablesNonBlocking(rootDir, args);
        }

        /// <summary>
        /// Same shape as the info overload, but the receiver gets the "exception" verb with the
        /// formatted exception text in the JSON.
        /// </summary>
        public static void AlertAwareExecutables(string rootDir, ExceptionOperationInfo info) {
            var args = string.Format("exception -b {0}", _QuoteArgument(JsonHelper.Serialize(info)));

            AlertAwareExecutablesNonBlocking(rootDir, args);
        }

        /// <summary>
        /// Quotes one argument the way the Windows command line splits it: a quote is escaped, and
        /// the backslashes before a quote or before the closing quote are doubled.
        /// </summary>
        private static string _QuoteArgument(string argument) {
            // Every run of backslashes followed by a quote or the end of the string is doubled,
            // and the quote becomes \". For example, a\"b becomes "a\\\"b", which the receiver
            // reads back as a\"b, and c\ becomes "c\\" so the closing quote is not escaped.
            return "\"" + Regex.Replace(argument, @"(\\*)(""|\z)", match => match.Groups[1].Value + match.Groups[1].Value + (match.Groups[2].Value == "\"" ? "\\\"" : string.Empty)) + "\"";
        }

        private static void _DisposeProcesses(IEnumerable<Process> processes) {
            foreach (var process in processes) {
                process.Dispose();
            }
        }

        private static void _BlockOnProcesses(IEnumerable<Process> processes) {
            foreach (var process in processes) {
                if (process.HasExited) {
                    continue;
                }

                process.WaitForExit();
            }
        }

        private static IEnumerable<Process> _StartAllProcesses(IEnumerable<string> awareExecs, string args) {
            // ToArray starts every process exactly once; without it, blocking and then disposing
            // would each enumerate the sequence and call Process.Start again.
            return awareExecs
                .Select(str => Process.Start(str, args))
                .ToArray();
        }

        private static IEnumerable<string> _SenseAwareExecutables(string directory) {
            // Set before the lazy query runs, and ToArray forces every load while the field still
            // names this folder, so the resolve handler looks for siblings in the right place.
            _awareDirPath = directory;
            return new DirectoryInfo(directory)
                .EnumerateFiles()
                .Where(file => file.Name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                .Select(file => file.FullName)
                .Where(_IsBobcatAware)
                .ToArray();
        }

        /// <summary>
        /// A library beside the executables being read is loaded from that folder, from its bytes;
        /// any other is loaded by name.
        /// </summary>
        static Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args) {
            var siblingFilePath = Path.Combine(_awareDirPath, new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(siblingFilePath) ? Assembly.ReflectionOnlyLoad(File.ReadAllBytes(siblingFilePath)) : Assembly.ReflectionOnlyLoad(args.Name);
        }

        private static string _awareDirPath = string.Empty;

        private static bool _IsBobcatAware(string filename) {
            try {
                // Only the assembly-level AssemblyMetadataAttribute instances are read. Any
                // constructor argument equal to "BobcatAware", whether key or value, marks the
                // file.
                var metadataAttributes = Assembly
                    .ReflectionOnlyLoad(File.ReadAllBytes(filename))
                    .GetCustomAttributesData()
                    .Where(attr => attr.AttributeType == typeof(AssemblyMetadataAttribute));

                foreach (var attribute in metadataAttributes) {
                    if (attribute.ConstructorArguments.Any(arg => arg.Value.Equals("BobcatAware"))) {
                        return true;
                    }
                }

                return false;
            }
            catch(FileLoadException) {
                return false;
            }
            catch(BadImageFormatException) {
                return false;
            }
        }
    }
}
