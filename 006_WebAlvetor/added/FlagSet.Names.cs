// Restored for the build: a text record's flag byte read under other names by RecordParser (the text record reader) and
// ShapeRenderer: SetRaw(byte) = FromByte (as StateFlags.SetRaw is its SetBits); HasXOffset/HasYOffset/HasColor/HasFont =
// HasXFlag/HasYFlag/HasColorFlag/HasFontFlag (the reader reads the x offset, y offset, colour and font fields when each is
// set; bits 1/2/4/8, the SWF text record's StyleFlagsHasXOffset/HasYOffset/HasColor/HasFont).
internal partial struct FlagSet
{
	public void SetRaw(byte value) { FromByte(value); }
	public bool HasXOffset() { return HasXFlag(); }
	public bool HasYOffset() { return HasYFlag(); }
	public bool HasColor() { return HasColorFlag(); }
	public bool HasFont() { return HasFontFlag(); }
}
