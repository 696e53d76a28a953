/*
 * Gives ReleaseEntry copy-with-one-change helpers, and each method passes the original's values to
 * the ReleaseEntry constructor with one argument replaced. The new entry is validated like any
 * other, so WithFileSize(0) or WithSha1(" ") throws ValidationException. The original entry is not
 * touched.
 */
using System;

namespace Bobcat.Shared.Models
{
    static class ReleaseEntryExtensions
    {
        public static ReleaseEntry WithVersion(this ReleaseEntry original, Version value)
                    => new ReleaseEntry(value, original.NupkgFileSourceLocation, original.SHA1, original.FileSize, original.DatePublished);

        public static ReleaseEntry WithNupkgFileSourceLocation(this ReleaseEntry original, string value)
                    => new ReleaseEntry(original.Version, value, original.SHA1, original.FileSize, original.DatePublished);

        public static ReleaseEntry WithSha1(this ReleaseEntry original, string value)
                    => new ReleaseEntry(original.Version, original.NupkgFileSourceLocation, value, original.FileSize, original.DatePublished);

        public static ReleaseEntry WithFileSize(this ReleaseEntry original, long value)
                    => new ReleaseEntry(original.Version, original.NupkgFileSourceLocation, original.SHA1, value, original.DatePublished);

        public static ReleaseEntry WithDatePublished(this ReleaseEntry original, DateTime value)
                    => new ReleaseEntry(original.Version, original.NupkgFileSourceLocation, original.SHA1, original.FileSize, value);

    }

}
