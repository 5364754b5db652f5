internal partial struct FontStyle2
{
	public void SetRaw(byte value) { SetByte(value); }
	public bool HasLayout() { return HasLayoutFlag(); }
	public bool HasWideOffsets() { return IsWideOffset(); }
	public bool HasWideCodes() { return IsWideCode(); }
}
