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
