// Restored for the build: a font definition's flag byte read by RecordParser's font reader under other names: SetRaw =
// SetByte (as FlagSet/StateFlags.SetRaw), HasLayout = HasLayoutFlag, HasWideOffsets = IsWideOffset, HasWideCodes =
// IsWideCode (the reader reads the layout block, 32-bit offsets and 16-bit codes when each is set).
internal partial struct FontStyle2
{
	public void SetRaw(byte value) { SetByte(value); }
	public bool HasLayout() { return HasLayoutFlag(); }
	public bool HasWideOffsets() { return IsWideOffset(); }
	public bool HasWideCodes() { return IsWideCode(); }
}
