/// <summary>
/// Compares unsigned 64-bit values; Difference returns 0 for equal values, ±1 for values one apart
/// and ±2 for anything farther, with the sign of x - y.
/// </summary>
internal sealed class UInt64Comparer : PrimitiveComparer<ulong>
{
	public UInt64Comparer()
	{
	}

	public override int Compare(ulong x, ulong y)
	{
		if (x >= y)
			return x > y ? 1 : 0;
		return -1;
	}

	public override int Difference(ulong x, ulong y)
	{
		if (x >= y)
		{
			if (x <= y)
				return 0;
			if (x <= y + 1ul)
				return 1;
			return 2;
		}
		if (x + 1ul >= y)
			return -1;
		return -2;
	}

	public override int CompareValues(ulong x, ulong y)
	{
		return (int)(x - y);
	}

	public override ulong Offset(ulong value, int delta)
	{
		return value + (ulong)delta;
	}
}
