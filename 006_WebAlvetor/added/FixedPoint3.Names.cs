internal partial struct FixedPoint3
{
	public ushort akfq { get { return Raw; } set { Raw = value; } }
}
