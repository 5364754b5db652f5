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
