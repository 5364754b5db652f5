partial struct FontHandle
{
	internal enum FontSlot
	{
		Regular = 0,
		Bold = 1,
		Italic = 2,
		BoldItalic = 3,
		RegularB = 4,
		BoldB = 5,
		ItalicB = 6,
		BoldItalicB = 7,
		RegularC = 8,
		BoldC = 9,
		ItalicC = 10,
		BoldItalicC = 11,
		Symbol = 12,
		Dingbat = 13,
	}
}
