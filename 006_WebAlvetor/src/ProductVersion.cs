/*
 * Reports the version and the file version info of product kind 2, both looked up through
 * OfficeInstallLocator on every call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

[EditorBrowsable(EditorBrowsableState.Never)]
internal static class ProductVersion
{
	public static Version GetVersion()
	{
		return OfficeInstallLocator.GetProductVersion((ProductKind)2);
	}

	public static FileVersionInfo GetFileVersionInfo()
	{
		return OfficeInstallLocator.GetInstallInfo((ProductKind)2).VersionInfo;
	}
}
