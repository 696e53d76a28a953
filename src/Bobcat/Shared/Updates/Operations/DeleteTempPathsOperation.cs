/*
 * Deletes the temporary paths recorded in an UpdaterState, with files before directories, and
 * describes them in its message. Duplicate paths are removed first. The rest are ordered by
 * FilesFirstComparer and wrapped as FileInfo or DirectoryInfo. A path whose attributes can't be
 * read is dropped. Any deletion failure stops the loop and is rethrown, wrapped, to the caller.
 */
using System.Collections.Generic;
using System.IO;
using System;
using Bobcat.Shared.Info;
using System.Linq;
using Bobcat.Shared.Helpers;
using Bobcat.Shared.Operations;
using Bobcat.Shared.Updates.States;

namespace Bobcat.Shared.Updates.Operations
{
    internal class DeleteTempPathsOperation<TState> : Operation<TState>
        where TState : UpdaterState
    {
        public override TState Consume(TState state)
        {
            foreach (var info in _GetFileSystemInfos(state))
            {
                // DirectoryInfo.Delete() without arguments is not recursive, so a directory still
                // holding entries throws here. Deleting the listed files first lets a listed file
                // inside a listed directory go before that directory.
                try { info.Delete(); }
                
                catch (Exception ex)
                {
                    throw new PreviouslySwallowedException("Bobcat.Shared", ex);
                }
            }

            return state;
        }

        public override string GetMessage(TState state)
        {
            var fileSystemPaths = _GetTempPaths(state).FilesFirst();

            if (!fileSystemPaths.Any()) { return "No temporary files or directories to clean up."; }

            return StringsHelper.GetList("Cleaning up the following files and/or directories:", fileSystemPaths);
        }

        static string[] _GetTempPaths(TState state)
        {
            // Distinct stops a path that appears twice from being deleted twice, which would throw
            // on the second attempt.
            return state.TempPaths.Distinct().ToArray();
        }

        static IEnumerable<FileSystemInfo> _GetFileSystemInfos(TState state)
        {
            return _GetTempPaths(state)
                .FilesFirst()
                .Select(_GetFileSystemInfo)
                .Where(i => i != null);
        }

        static FileSystemInfo _GetFileSystemInfo(string path)
        {
            // File.GetAttributes throws for a path that doesn't exist, so an entry that is already
            // gone becomes null and is filtered out.
            try { return _IsDirectory(path) ? new DirectoryInfo(path) as FileSystemInfo : new FileInfo(path); }

            catch { return null; }
        }

        static bool _IsDirectory(string path) { return File.GetAttributes(path).HasFlag(FileAttributes.Directory); }
    }

    internal static class FileSystemPathsExtensions
    {
        public static IEnumerable<string> FilesFirst(this IEnumerable<string> fileSystemPaths)
        {
            // OrderBy is deferred, so the comparer checks the disk each time the sequence is
            // enumerated.
            return fileSystemPaths.OrderBy(p => p, new FilesFirstComparer());
        }
    }

    internal class FilesFirstComparer : IComparer<string>
    {
        /// <summary>
        /// Files sort before directories, then by ordinal-culture string order. A path that no
        /// longer exists sorts as a file.
        /// </summary>
        public int Compare(string x, string y)
        {
            // Directory.Exists is evaluated on every comparison, so the order reflects the file
            // system at the moment of sorting.
            if (_IsDirectory(x) && !_IsDirectory(y)) { return 1; }
            if (!_IsDirectory(x) && _IsDirectory(y)) { return -1; }

            return string.Compare(x, y);
        }

        static bool _IsDirectory(string path) { return Directory.Exists(path); }
    }
}
