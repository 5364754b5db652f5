using System.Collections.Generic;

internal static class EmptyHolder
{
	// standard strings by SID (GetStringById: SIDs below the count, then the font's String INDEX)
	public static readonly string[] Labels = Placeholders(nameof(Labels), 391);

	// charset 0 (ISOAdobe): glyph i carries SID i, so its names are the standard strings 1..228
	public static readonly string[] Titles = Labels[1..229];

	// charset 1 (Expert)
	public static readonly string[] Paths = Placeholders(nameof(Paths), 165);

	// charset 2 (ExpertSubset)
	public static readonly string[] aens = Placeholders(nameof(aens), 86);

	// encoding 0 (Standard), by code; also the accent codes of a seac charstring
	public static readonly string[] Tags = Placeholders(nameof(Tags), 256);

	// encoding 1 (Expert), by code
	public static readonly string[] aenn = Placeholders(nameof(aenn), 256);

	// glyph name -> Unicode code, and Unicode character -> glyph names: no entries
	public static readonly Dictionary<string, ulong> aent = new Dictionary<string, ulong>();

	public static readonly Dictionary<char, string[]> NamesByHash = new Dictionary<char, string[]>();

	private static string[] Placeholders(string table, int count)
	{
		string[] array = new string[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = "[EmptyHolder." + table + " " + i + "]";
		}
		if (table == nameof(Labels))
		{
			array[0] = ManifestStrings.ResolveString(-42039241);
		}
		return array;
	}
}
