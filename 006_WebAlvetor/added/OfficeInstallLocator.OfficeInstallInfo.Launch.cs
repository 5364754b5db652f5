internal static partial class OfficeInstallLocator
{
	internal sealed partial class OfficeInstallInfo
	{
		public string GetExecutablePath() { return GetPrimaryExecutablePath(); }
		public string GetPath() { return GetSecondaryExecutablePath(); }
	}
}
