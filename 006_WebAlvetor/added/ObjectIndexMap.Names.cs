// Restored for the build: PageRenderer2 reads ObjectIndexMap's fields under their obfuscated names. The map keeps
// its first field under that scheme (abbd, the document) and the names run on in declaration order: abbe/abbf/abbg =
// PrimarySizes/SecondarySizes (the SortedDictionary<FontSizeKey, int> font and graphic-state id caches, created with
// ??=) and FontEncodings (Dictionary<FontHandle, FontEncodingInfo>); the two entry maps, the overloaded
// GetOrAddEntry/FindEntry and RemoveKey take abbh-abbl, and IndexEntry's fields follow as abbm/abbn/abbo = UseCount
// (the object id GetOrAddEntry(image, rpt) stores, read as IndirectObjectStore[entry.abbm]) and
// PrimaryStrings/SecondaryStrings (the per-content resource names, Dictionary<int, string>).
partial class ObjectIndexMap
{
	public System.Collections.Generic.SortedDictionary<PageRenderer2.FontSizeKey, int> abbe
	{
		get { return PrimarySizes; }
		set { PrimarySizes = value; }
	}

	public System.Collections.Generic.SortedDictionary<PageRenderer2.FontSizeKey, int> abbf
	{
		get { return SecondarySizes; }
		set { SecondarySizes = value; }
	}

	public System.Collections.Generic.Dictionary<FontHandle, PageRenderer2.FontEncodingInfo> abbg
	{
		get { return FontEncodings; }
	}

	partial class IndexEntry
	{
		public int abbm
		{
			get { return UseCount; }
		}

		public System.Collections.Generic.Dictionary<int, string> abbn
		{
			get { return PrimaryStrings; }
		}

		public System.Collections.Generic.Dictionary<int, string> abbo
		{
			get { return SecondaryStrings; }
		}
	}
}
