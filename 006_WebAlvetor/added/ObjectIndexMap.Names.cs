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
