using System.Collections.Generic;

// Written from its one user, CffFontReader: the predefined tables of the public CFF format (the standard strings,
// the ISOAdobe/Expert/ExpertSubset charsets, the Standard/Expert encodings) and the glyph-name/Unicode map. The code
// shows none of their texts (it hides even ".notdef", SID 0): each entry answers a placeholder naming the table and
// the index, as StringDecoder answers one naming a hidden string's id. Only the CFF specification's table sizes are
// used: 391 standard strings, charsets of 228/165/86 glyphs after .notdef, 256 encoding codes.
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

	// glyph name -> Unicode code, and Unicode character -> glyph names: their names are not shown, so no entries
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
