/*
 * Gets version and file version information for ProductKind.Current from OfficeInstallLocator.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

[EditorBrowsable(EditorBrowsableState.Never)]
internal static class VersionInfo2
{
	public static Version GetVersion()
	{
		return OfficeInstallLocator.GetProductVersion(ProductKind.Current);
	}

	public static FileVersionInfo GetFileVersionInfo()
	{
		return OfficeInstallLocator.GetInstallInfo(ProductKind.Current).VersionInfo;
	}
}
