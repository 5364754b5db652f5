using System.Diagnostics;

internal static partial class OfficeInstallLocator
{
	internal sealed partial class OfficeInstallInfo
	{
		public FileVersionInfo VersionInfo { get { return fileVersionInfo; } }
		public int MajorVersion { get { return majorVersion; } }
	}
}
