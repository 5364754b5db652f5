internal partial struct FlagSet
{
	public void SetRaw(byte value) { FromByte(value); }
	public bool HasXOffset() { return HasXFlag(); }
	public bool HasYOffset() { return HasYFlag(); }
	public bool HasColor() { return HasColorFlag(); }
	public bool HasFont() { return HasFontFlag(); }
}
