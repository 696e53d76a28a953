// Stand-in for WMI's Win32_Process query (System.Management), which Mono leaves unimplemented.
// It answers "SELECT ProcessId, ExecutablePath, CommandLine FROM Win32_Process" from /proc.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryString)
        {
            // Only Win32_Process queries are accepted, and any WHERE clause is ignored;
            // System.Management runs any WQL query as written.
            if (queryString.IndexOf("Win32_Process", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw new NotSupportedException(queryString);
            }
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(Directory.GetDirectories("/proc")
                .Select(Path.GetFileName)
                .Where(name => name.All(char.IsDigit))
                .Select(name => ManagementObject.FromProcess(uint.Parse(name)))
                .Where(process => process != null)
                .ToArray());
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly IEnumerable<ManagementObject> _objects;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            _objects = objects;
        }

        public IEnumerator GetEnumerator() => _objects.GetEnumerator();

        public void Dispose() { }
    }

    public class ManagementObject
    {
        private readonly IDictionary<string, object> _properties;

        private ManagementObject(IDictionary<string, object> properties)
        {
            _properties = properties;
        }

        /// <summary>
        /// An unknown property throws KeyNotFoundException here, where System.Management throws
        /// ManagementException.
        /// </summary>
        public object this[string propertyName] => _properties[propertyName];

        /// <summary>
        /// Null when the process has ended or can't be read. For a program that Mono runs, the
        /// executable is the .exe named on its command line, not the runtime.
        /// </summary>
        internal static ManagementObject FromProcess(uint processId)
        {
            var procDir = Path.Combine("/proc", processId.ToString());
            try
            {
                var args = File.ReadAllText(Path.Combine(procDir, "cmdline")).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                var exe = _ReadLink(Path.Combine(procDir, "exe"));
                var managedExe = args.Skip(1).FirstOrDefault(arg => arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
                if (exe != null && Path.GetFileName(exe).StartsWith("mono", StringComparison.Ordinal) && managedExe != null)
                {
                    exe = Path.GetFullPath(Path.Combine(_ReadLink(Path.Combine(procDir, "cwd")) ?? "/", managedExe));
                }

                return new ManagementObject(new Dictionary<string, object>
                {
                    { "ProcessId", processId },
                    { "ExecutablePath", exe },
                    { "CommandLine", string.Join(" ", args) }
                });
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        private static string _ReadLink(string path)
        {
            var buffer = new byte[4096];
            var length = readlink(path, buffer, buffer.Length);
            return length < 0 ? null : Encoding.UTF8.GetString(buffer, 0, length);
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);
    }
}
