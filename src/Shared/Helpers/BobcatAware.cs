/*
 * Finds the executables in the newest app folder under a root folder that carry the assembly
 * metadata value "BobcatAware", starts each with a given argument string, and can wait for them to
 * finish. The public entry points build the arguments. _AlertAwareExecutables then picks the
 * newest app folder, _SenseAwareExecutables filters its exes by reading them as reflection-only
 * assemblies, and _StartAllProcesses launches every match. The static field _awareDirPath is
 * shared with the reflection-only resolve handler. It must hold the folder being scanned before
 * any exe there is loaded, so that libraries the exes reference are found beside them. The Process
 * objects are disposed after the optional wait.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;

using Bobcat.Shared.Info;

namespace Bobcat.Shared.Helpers
{
    internal static class BobcatAware
    {
        /// <summary>
        /// The handler is registered once, before any other member of the class runs, so every
        /// reflection-only load below can resolve its references through it.
        /// </summary>
        static BobcatAware()
        {
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += CurrentDomain_ReflectionOnlyAssemblyResolve;
        }

        /// <summary>
        /// Starts all matches and then waits until each one has exited before releasing the Process
        /// objects.
        /// </summary>
        public static void AlertAwareExecutablesBlocking(string rootDir, string args)
        {
            var processes = _AlertAwareExecutables(rootDir, args);
            _BlockOnProcesses(processes);
            _DisposeProcesses(processes);
        }

        /// <summary>
        /// Starts all matches and disposes the Process objects at once; only the handles are
        /// released, and the child processes keep running.
        /// </summary>
        public static void AlertAwareExecutablesNonBlocking(string rootDir, string args)
        {
            _DisposeProcesses(_AlertAwareExecutables(rootDir, args));
        }

        private static IEnumerable<Process> _AlertAwareExecutables(string rootDir, string args)
        {
            // When the root holds no app folder the name is empty and Path.Combine returns rootDir
            // itself, so the exes in the root are scanned instead; otherwise the name is a path
            // from EnumerateDirectories, which Path.Combine returns unchanged when it is rooted.
            return _StartAllProcesses(_SenseAwareExecutables(Path.Combine(rootDir, _GetLatestAppDirName(rootDir))), args);
        }

        private static string _GetLatestAppDirName(string rootDir)
        {
            // Folders are ordered newest first by the version VersionHelper reads from each; First
            // cannot throw, because _GetAppDirNames yields at least one entry.
            return _GetAppDirNames(rootDir)
                .OrderByDescending(appFolder => VersionHelper.FromAppDir(appFolder))
                .First();
        }

        private static IEnumerable<string> _GetAppDirNames(string rootDir)
        {
            // Only immediate subfolders that VersionHelper accepts count; with none, a single
            // empty string stands for "no app folder".
            return Directory
                .EnumerateDirectories(rootDir)
                .Where(dirName => VersionHelper.IsAppDir(dirName))
                .DefaultIfEmpty(string.Empty);
        }

        /// <summary>
        /// The child process is started without waiting; its command line is "info -b" followed by
        /// the quoted JSON.
        /// </summary>
        public static void AlertAwareExecutables(string rootDir, OperationInfo info)
        {
            // The serialized info is quoted, so the child process reads it back as one argument.
            var args = string.Format("info -b {0}", _QuoteArgument(JsonHelper.Serialize(info)));
            AlertAwareExecutablesNonBlocking(rootDir, args);
        }

        public static void AlertAwareExecutables(string rootDir, ValidationFailureOperationInfo info)
        {
            var args = string.Format("validationfailure -b {0}", _QuoteArgument(JsonHelper.Serialize(info)));
            AlertAwareExecutablesNonBlocking(rootDir, args);
        }

        public static void AlertAwareExecutables(string rootDir, ExceptionOperationInfo info)
        {
            var args = string.Format("exception -b {0}", _QuoteArgument(JsonHelper.Serialize(info)));
            AlertAwareExecutablesNonBlocking(rootDir, args);
        }

        /// <summary>
        /// Quotes one argument the way the Windows command line splits it: a quote is escaped, and
        /// the backslashes before a quote or before the closing quote are doubled.
        /// </summary>
        private static string _QuoteArgument(string argument)
        {
            // Example: a\"b becomes "a\\\"b" and C:\dir\ becomes "C:\dir\\", so the child reads
            // back the original text; backslashes that are not followed by a quote or the end are
            // left alone.
            return "\"" + Regex.Replace(argument, @"(\\*)(""|\z)", match => match.Groups[1].Value + match.Groups[1].Value + (match.Groups[2].Value == "\"" ? "\\\"" : string.Empty)) + "\"";
        }

        private static void _DisposeProcesses(IEnumerable<Process> processes)
        {
            foreach (var process in processes)
            {
                process.Dispose();
            }
        }

        /// <summary>
        /// Processes are waited on in order, and one that has already exited is skipped, so the
        /// whole wait ends when the slowest child ends.
        /// </summary>
        private static void _BlockOnProcesses(IEnumerable<Process> processes)
        {
            foreach (var process in processes)
            {
                if (process.HasExited)
                {
                    continue;
                }

                process.WaitForExit();
            }
        }

        private static IEnumerable<Process> _StartAllProcesses(IEnumerable<string> awareExecs, string args)
        {
            // ToArray starts every process here; a lazy query would start them again each time the
            // waiting and disposing loops enumerated it.
            return awareExecs
                .Select(str => Process.Start(str, args))
                .ToArray();
        }

        private static IEnumerable<string> _SenseAwareExecutables(string directory)
        {
            // This is set before the query runs so the resolve handler probes beside these exes,
            // and ToArray loads all of them while the value still holds.
            _awareDirPath = directory;
            return new DirectoryInfo(directory)
                .EnumerateFiles()
                .Where(file => file.Name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                .Select(file => file.FullName)
                .Where(_IsBobcatAware)
                .ToArray();
        }

        /// <summary>
        /// A library beside the exes being read is loaded from that folder, from its bytes; any
        /// other is loaded by name.
        /// </summary>
        private static Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // The simple name is taken from the full display name, so a request for "Lib,
            // Version=..." probes for Lib.dll in the scanned folder.
            var siblingFilePath = Path.Combine(_awareDirPath, new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(siblingFilePath) ? Assembly.ReflectionOnlyLoad(File.ReadAllBytes(siblingFilePath)) : Assembly.ReflectionOnlyLoad(args.Name);
        }

        private static string _awareDirPath = string.Empty;

        private static bool _IsBobcatAware(string filename)
        {
            try
            {
                // An exe counts when any AssemblyMetadata attribute on it has a constructor
                // argument equal to "BobcatAware", whether that argument is the key or the value.
                foreach (var attrData in Assembly.ReflectionOnlyLoad(File.ReadAllBytes(filename)).GetCustomAttributesData().Where(attr => attr.AttributeType == typeof(AssemblyMetadataAttribute)))
                {
                    if (attrData.ConstructorArguments.Any(arg => arg.Value.Equals("BobcatAware")))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (FileLoadException)
            {
                return false;
            }
            catch (BadImageFormatException)
            {
                return false;
            }
        }
    }
}
