// Restored for the build: the loaded-page entry PageContents.GetLoadedEntries hands out by page number, missing
// from every copy: its text (XmlEntryReader reads it as `Text`, a DeferredText; CharsetEncoder and TextOperation
// read the same field under an obfuscated name, `afrd`, and open it with `ryq()`, DeferredText's one
// TextReader-returning method, OpenReader: those two reads renamed); and an int the same readers take under
// its obfuscated name `afrc` as the runs' resource id (GetFontId's resourceId, RunInfo.Order, PathDataReader.order).
internal partial class PageContents
{
	internal sealed class CacheEntry
	{
		public DeferredText Text;
		public int afrc;
	}
}
