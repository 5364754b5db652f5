// The downloader's mode.
internal sealed partial class ResourceDownloader
{
	[System.Flags]
	internal enum RewriteMode
	{
		None = 0,
		AlternateExtension = 1 << 0,
		DefaultExtension = 1 << 1,
		Folder = 1 << 2,
		Report = 1 << 3,
		Local = Folder,
		Absolute = Report,
	}
}
