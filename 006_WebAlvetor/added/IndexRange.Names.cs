// Restored for the build: a morph pair of ushort values read and written under other names. First/Second = Min/Max
// (ShapeReader fills `Root.First`/`Root.Second` from two UInt16 fields, in that order); akxt(position) = Interpolate
// (ColorBlender takes a glyph's width at a morph position from it: the one member taking a ushort position).
internal partial struct IndexRange {
	public ushort First { get { return Min; } set { Min = value; } }
	public ushort Second { get { return Max; } set { Max = value; } }
	public double akxt(ushort position) { return Interpolate(position); }
}
