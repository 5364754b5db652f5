// Restored for the build: InstalledFont's static lookups, missing in every copy of this class; written after the older
// copy's XFont (030 ABCpdf7/XFont.cs): FindFamily(family) = the fonts the engine's NFont_FindFamily returns for the
// family, FindByName(name) = those of NFont_FindName, an empty array (never null) when nothing matches. The entry points
// are FontHandle's (wrapped there as FindFamily/FindName over the installed fonts: `default(NativeFontStore)` is the
// store ListSegment.DeriveFace passes for system fonts); each record is wrapped as FontLoader.Read does without a cache.
// Other call sites' names (judgement by what they pass): Find (ImageGlue9 XSettings.FontUnload, whose twin in
// ImageGlue8 XSettings calls FindByName; ImageGlue7 XText with the font object's name entry, the same statement as
// PathTextLayout's Parse), Parse, msw (a PostScript name in PageRenderer, a font name in DocumentOptimizer/ListMarkers,
// which then take the family from the match) = FindByName; FindByFamily (xdd_a, with GetFamilyName()) = FindFamily.
internal sealed partial class InstalledFont
{
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Find all fonts belonging to a particular family.")]
	public static InstalledFont[] FindFamily(string family)
	{
		return FromRecords(global::FontHandle.FindFamily(default(NativeFontStore), family));
	}

	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("Find all fonts with a given name.")]
	public static InstalledFont[] FindByName(string name)
	{
		return FromRecords(global::FontHandle.FindName(default(NativeFontStore), name));
	}

	public static InstalledFont[] FindByFamily(string family) { return FindFamily(family); }
	public static InstalledFont[] Find(string name) { return FindByName(name); }
	public static InstalledFont[] Parse(string name) { return FindByName(name); }
	public static InstalledFont[] msw(string name) { return FindByName(name); }

	private static InstalledFont[] FromRecords(global::FontHandle.FontRecord[] records)
	{
		if (records == null || records.Length == 0)
			return new InstalledFont[0];
		InstalledFont[] fonts = new InstalledFont[records.Length];
		InstalledFont.FontLoader loader = default(InstalledFont.FontLoader);
		for (int i = 0; i < records.Length; i++)
			fonts[i] = loader.Read(records[i]);
		return fonts;
	}
}
