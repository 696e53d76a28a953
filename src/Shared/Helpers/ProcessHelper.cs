/*
 * Finds processes whose executable lives under given directories, and can kill them and wait for
 * them to end. Running processes come from joining Process.GetProcesses with a WMI Win32_Process
 * query on process id, which supplies the executable path and command line. Returned ProcessInfo
 * objects own their Process handles, so each caller disposes them when done.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;

namespace Bobcat.Shared.Helpers
{
    internal static class ProcessHelper
    {
        public static void KillRunningProcessesInDirPaths(IEnumerable<string> dirPaths)
        {
            var runningProcessInfos = GetRunningProcessesInDirPaths(dirPaths);
            // The search matches paths by substring, so this step narrows it to executables
            // directly inside one of dirPaths. For dirPath C:\app, C:\app\a.exe is killed but
            // C:\app\tools\b.exe is not. Equals is case-sensitive, and a dirPath with a trailing
            // separator matches nothing here. All found processes are still disposed afterwards.
            var processInfos = runningProcessInfos.Where(proc => dirPaths.Any(dirPath => Path.GetDirectoryName(proc.Path).Equals(dirPath))).ToArray();
            // Every target is sent Kill before any wait, so they end concurrently rather than one
            // after another.
            _KillRunningProcesses(processInfos);
            _WaitForKilledProcesses(processInfos);
            _DisposeProcesses(runningProcessInfos);
        }

        public static bool IsProcessRunningInDir(string dirPath)
        {
            var processInfos = GetRunningProcessesInDirPaths(new[] { dirPath });
            _DisposeProcesses(processInfos);
            // Any only counts the array entries, so calling it after disposal still reports
            // whether there were matches.
            return processInfos.Any();
        }

        public static IEnumerable<ProcessInfo> GetRunningProcessesInDirPaths(IEnumerable<string> dirPaths)
        {
            try
            {
                using (var processSearcher = new ManagementObjectSearcher("SELECT ProcessId, ExecutablePath, CommandLine FROM Win32_Process"))
                {
                    using (var processCollection = processSearcher.Get())
                    {
                        var processes = Process.GetProcesses();
                        // WMI returns ProcessId as a boxed uint, so it is unboxed as uint before
                        // the int conversion. A failed cast surfaces as InvalidCastException and
                        // is rethrown as ProcessHelperCastException. Processes whose
                        // ExecutablePath is null or blank are dropped.
                        var processInfos = processes
                            .Join(
                                processCollection.Cast<ManagementObject>(),
                                process => process.Id,
                                managementObj => (int) (uint) managementObj["ProcessId"],
                                (process, managementObj) => new ProcessInfo
                                {
                                    Process = process,
                                    Path = (string) managementObj["ExecutablePath"],
                                    CommandLine = (string) managementObj["CommandLine"]
                                }
                            )
                            .Where(processInfo => !String.IsNullOrWhiteSpace(processInfo.Path))
                            .Where(processInfo => dirPaths.Any(dirPath => processInfo.Path.Contains(dirPath)))
                            .ToArray();
                        // The handles of the processes that are not returned are released here.
                        foreach (var process in processes.Except(processInfos.Select(processInfo => processInfo.Process)))
                        {
                            process.Dispose();
                        }
                        return processInfos;
                    }
                }
            }
            catch (InvalidCastException exception)
            {
                throw new ProcessHelperCastException("Management Object Cast Failed", exception);
            }
        }

        private static void _KillRunningProcesses(IEnumerable<ProcessInfo> processInfos)
        {
            foreach (var processInfo in processInfos)
            {
                if (!processInfo.Process.HasExited)
                {
                    processInfo.Process.Kill();
                }
            }
        }

        private static void _WaitForKilledProcesses(IEnumerable<ProcessInfo> processInfos)
        {
            foreach (var processInfo in processInfos)
            {
                if (!processInfo.Process.HasExited)
                {
                    processInfo.Process.WaitForExit();
                }
            }
        }

        private static void _DisposeProcesses(IEnumerable<ProcessInfo> processInfos)
        {
            foreach (var processInfo in processInfos)
            {
                processInfo.Process.Dispose();
            }
        }
    }

    /// <summary>
    /// Pairs a live Process with the executable path and command line that WMI reported for it.
    /// </summary>
    internal class ProcessInfo
    {
        public Process Process { get; set; }
        public string Path { get; set; }
        public string CommandLine { get; set; }
    }

    internal class ProcessHelperCastException : Exception
    {
        public ProcessHelperCastException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
