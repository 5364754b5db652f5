// Restored for the build: FixedPoint2 (16.16 value; the four matrix cells of TransformState) read under other names.
// PackedBitWriter's compact matrix writer reads them by their obfuscated names, which follow the declaration order
// (Raw, …, IsZero, IsOne): aadm = Raw (written as signed bits), aadq() = IsZero (the second cell pair is left out
// when both are zero: SWF's rotate/skew terms), aadr() = IsOne (the first pair is left out when both are one: the
// scale terms). DrawCommand.SetFillBounds sets the scales with Set(double) and clears the skews with Clear():
// SetNumber(double) / SetZero().
internal partial struct FixedPoint2
{
	public int aadm { get { return Raw; } }
	public bool aadq() { return IsZero(); }
	public bool aadr() { return IsOne(); }
	public void Set(double value) { SetNumber(value); }
	public void Clear() { SetZero(); }
}
