// Restored for the build: ValidateFile checks a native file's version with CheckVersion(path, major, minor, build,
// revision) unless all four are zero, and fails with the returned message when it is not null. Its callers ask for
// versions such as 0.0.0.5000 or 146.0.12.0 of helper binaries, so the four numbers are the lowest accepted file
// version (judgement: an exact match to 0.0.0.5000 fits no real file): the file's version resource
// (FileVersionInfo's file major/minor/build/private parts) must be at least that; a file without one fails.
using System.Diagnostics;

internal static partial class FileValidator
{
    private static string CheckVersion(string path, int major, int minor, int build, int revision)
    {
        FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
        System.Version actual = new System.Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
        System.Version required = new System.Version(major, minor, build, revision);
        if (actual >= required)
            return null;
        return $"file version {actual} is older than {required}";
    }
}
