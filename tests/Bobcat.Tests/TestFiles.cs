/*
 * Creates throwaway test folders and files, and builds minimal NuGet-style .full.nupkg zip
 * packages. The packages hold a content-types list, a relationships file pointing at a generated
 * .nuspec, and the caller's files stored byte for byte under their package paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Bobcat.Tests
{
    /// <summary>
    /// Temp folders and packages that the tests lay out.
    /// </summary>
    public static class TestFiles
    {
        public static string NewDir()
        {
            // Each call gets its own folder under a shared bobcat-tests temp folder; the "N" Guid
            // format is 32 hex digits without hyphens, so no two tests share a folder.
            var dir = Path.Combine(Path.GetTempPath(), "bobcat-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Write(string path, string text = "x")
        {
            // Parent folders are created first so callers can write deep paths directly; returning
            // the path lets the call be nested inside another expression.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// A .full.nupkg holding the given files (package path to source file path or bytes).
        /// </summary>
        public static string Nupkg(string dir, string id, string version, IDictionary<string, byte[]> files)
        {
            var path = Path.Combine(dir, $"{id}.{version}.full.nupkg");
            // The content-types list needs one Default entry per file extension, without the dot.
            // For example, keys lib/net48/Tool.exe and Bobcat/ToolUninstaller.exe give exe, nuspec
            // and rels; a key with no extension adds nothing.
            var extensions = files.Keys.Select(Path.GetExtension).Concat(new[] { ".nuspec", ".rels" }).Select(ext => ext.TrimStart('.')).Where(ext => ext != "").Distinct();
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                _Add(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + string.Concat(extensions.Select(ext => $"<Default Extension=\"{ext}\" ContentType=\"application/octet\" />")) + "</Types>");
                // The relationship marks the id-named .nuspec at the package root as the package
                // manifest.
                _Add(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + $"<Relationship Type=\"http://schemas.microsoft.com/packaging/2010/07/manifest\" Target=\"/{id}.nuspec\" Id=\"R1\" /></Relationships>");
                _Add(zip, id + ".nuspec", "<?xml version=\"1.0\"?><package xmlns=\"http://schemas.microsoft.com/packaging/2010/07/nuspec.xsd\"><metadata>"
                    + $"<id>{id}</id><version>{version}</version><authors>Tests</authors><description>Test package</description></metadata></package>");
                foreach (var file in files)
                {
                    // Each key becomes the entry name as given, so nested package paths such as
                    // lib/net48 appear as zip folders.
                    using (var stream = zip.CreateEntry(file.Key).Open())
                    {
                        stream.Write(file.Value, 0, file.Value.Length);
                    }
                }
            }
            return path;
        }

        private static void _Add(ZipArchive zip, string name, string text)
        {
            // UTF8Encoding(false) writes no byte order mark ahead of the XML text.
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write(text);
            }
        }
    }
}
