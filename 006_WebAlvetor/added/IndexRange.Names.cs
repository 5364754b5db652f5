internal partial struct IndexRange {
	public ushort First { get { return Min; } set { Min = value; } }
	public ushort Second { get { return Max; } set { Max = value; } }
	public double akxt(ushort position) { return Interpolate(position); }
}
