// The downloader's mode (ResourceDownloader sets None/Folder/Report/DefaultExtension/AlternateExtension; ResourceRewriter
// tests ResourceDownloader.RewriteMode.Local/Absolute: two naming generations). Nested where ResourceRewriter names it
// (it was a top-level enum used by ResourceDownloader alone). Judgement: Local = Folder, Absolute = Report, because
// Download(url, path) (Folder) saves the page and its resources into a directory, and the rewriter turns links into
// local names prefixed with the page's file name; DownloadFile (Report) has DiagnosticReportWriter build one file from
// every downloaded entry, and the rewriter keeps the links absolute there; the two extension modes fetch the page alone
// (the rewriter queues linked resources only in Local/Absolute). Alternative: the two swapped. Values: compared by
// name only (the previous helper's bits kept).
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
