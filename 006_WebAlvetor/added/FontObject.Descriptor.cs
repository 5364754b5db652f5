// Restored for the build: the id of the font's descriptor dictionary, which FontObject reads and writes entries of
// (GetFontDictId, called 12 times in FontObject.cs) and ExportSettings4 calls GetDescriptorId. It is the code's own
// ImageGlueHelpers2.ReadObjectNumber of the font object (its descriptor reference attribute, else its own id):
// FontObject reads `(PatternType)Document.GetEntryInt(GetFontDictId(), <key -42242394>)` and
// `GetEntryInt(GetFontDictId(), <key -42180666>)` where ImageGlueHelpers2 reads
// `(FontObject.PatternType)c.GetIntAttribute(ReadObjectNumber(t), <key -42242394>, null)` and
// `c.GetIntAttribute(ReadObjectNumber(t), <key -42180666>, null)`; ExportSettings4 reads
// `GetEntryText(GetDescriptorId(), <key -42180611>)` where FontObject reads `GetEntry(GetFontDictId(), <same key>)`.
internal sealed partial class FontObject
{
	internal int GetFontDictId()
	{
		int id = ImageGlueHelpers2.ReadObjectNumber(Handle);
		System.GC.KeepAlive(this);
		return id;
	}

	internal int GetDescriptorId() { return GetFontDictId(); }
}
