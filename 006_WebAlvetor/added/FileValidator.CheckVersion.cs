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
