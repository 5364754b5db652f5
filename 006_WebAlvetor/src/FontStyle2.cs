/*
 * Packs font style options into one byte of flags. Each Is method tests one bit, and each Set
 * method sets or clears it through SetFlag. GetByte and SetByte expose the raw byte, so any bit
 * pattern can be loaded, including bits that no accessor names.
 */
using System;

internal partial struct FontStyle2{
	 private FontStyleFlags flags ;
	 private void SetFlag(FontStyleFlags flag, bool value){
		// Sets or clears one bit only: with flags 3 (Bold and Italic), SetFlag(Italic, false)
		// leaves 1.
		if (value) flags |= flag; else flags &= ~flag;
	}
	public override string ToString() {
		return flags.ToString();
	}
	public byte GetByte(){
		return ((byte)flags);
	}
	public void SetByte(byte value){
		// Replaces every flag at once with the raw byte.
		flags = ((FontStyleFlags)value);
	}
	public bool IsBold(){
		return (flags & FontStyleFlags.Bold) != 0;
	}
	public void SetBold(bool value) {
		SetFlag(FontStyleFlags.Bold, value);
	}
	public bool IsItalic() {
		return (flags & FontStyleFlags.Italic) != 0;
	}
	public void SetItalic(bool value) {
		SetFlag(FontStyleFlags.Italic, value);
	}
	public bool IsWideCode() {
		return (flags & FontStyleFlags.WideCode) != 0;
	}
	public void SetWideCode(bool value) {
		SetFlag(FontStyleFlags.WideCode, value);
	}
	public bool IsWideOffset() {
		return (flags & FontStyleFlags.WideOffset) != 0;
	}
	public void SetWideOffset(bool value) {
		SetFlag(FontStyleFlags.WideOffset, value);
	}
	public bool IsSmallText(){
		return (flags & FontStyleFlags.SmallText) != 0;
	}
	public void SetSmallText(bool value) {
		SetFlag(FontStyleFlags.SmallText, value);
	}

	public bool IsAnsi() {
		return (flags & FontStyleFlags.Ansi) != 0;
	}
	public void SetAnsi(bool value) {
		SetFlag(FontStyleFlags.Ansi, value);
	}
	/// <summary>
	/// Reads and writes the same bit as IsSmallText and SetSmallText.
	/// </summary>
	public bool IsSmallTextStyle(){
		return (flags & FontStyleFlags.SmallText) != 0;
	}
	public void SetSmallTextStyle(bool value) {
		SetFlag(FontStyleFlags.SmallText, value);
	}
	public bool IsShiftJis() {
		return (flags & FontStyleFlags.ShiftJis) != 0;
	}
	public void SetShiftJis(bool value) {
		SetFlag(FontStyleFlags.ShiftJis, value);
	}
	public bool HasLayoutFlag() {
		return (flags & FontStyleFlags.HasLayout) != 0;
	}
	public void SetHasLayout(bool value) {
		SetFlag(FontStyleFlags.HasLayout, value);
	}
	/// <summary>
	/// Each flag has its own bit, except that Unicode and SmallText are both 32, so a value with
	/// that bit set reads as both.
	/// </summary>
	[Flags()]private enum FontStyleFlags : byte {
		Bold = 1,
		Italic = 2,
		WideCode = 4,
		WideOffset = 8,
		SmallText= 32,
		Ansi = 16,
		Unicode = 32,
		ShiftJis = 64,
		HasLayout = 128
	}
}
