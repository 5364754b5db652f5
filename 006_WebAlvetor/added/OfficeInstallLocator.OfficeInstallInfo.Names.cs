using System.Diagnostics;

// Restored for the build: the install record read under other names. The three GetFileVersionInfo helpers
// (VersionInfo2, ImageGlue.NET9.7, ProductVersion: the same one-line body for three products) read its version
// resource as VersionInfo / FileVersion / adhe: the record's one FileVersionInfo, fileVersionInfo; the Word
// automation tests `MajorVersion >= 15`: the record's major version. Left: GetPath/GetExecutablePath (Excel and
// Word launchers): four executable-path getters fit, their file names are hidden strings.
internal static partial class OfficeInstallLocator
{
	internal sealed partial class OfficeInstallInfo
	{
		public FileVersionInfo VersionInfo { get { return fileVersionInfo; } }
		public FileVersionInfo FileVersion { get { return fileVersionInfo; } }
		public FileVersionInfo adhe { get { return fileVersionInfo; } }
		public int MajorVersion { get { return majorVersion; } }
	}
}
