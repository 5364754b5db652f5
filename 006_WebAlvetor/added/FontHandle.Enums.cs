// Restored for the build: enums nested in FontHandle, missing from every copy; their members are the names the code uses.
// FontSlot: the standard faces FontDescriptor2 caches, numbered in the order that class declares their caches (three
// families of regular, bold, italic, bold italic, then symbol and dingbat). OPEN: the numbers go to
// NFont_GetStandardFont and are shown in no copy; this order is a judgement (the earlier numbering was alphabetical).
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
