/// <summary>
/// Int comparer: Compare gives -1, 0 or 1; Difference gives ±1 for adjacent values and ±2
/// otherwise, e.g. (3,4) is -1 and (3,7) is -2; CompareValues subtracts and Offset adds.
/// </summary>
internal sealed class IntComparer
	: PrimitiveComparer<int>
	{
	public IntComparer()
		: base()
		{
		}

	public override int Compare(int x, int y)
		{
return x < y ? -1 : (x > y ? 1 : 0);
		}

	public override int Difference(int a, int b)
		{
if (a < b)
	{
	return a + 1 < b ? -2 : -1;
	}
else if (a > b)
	{
	return a > b + 1 ? 2 : 1;
	}
return 0;
		}

	public override int CompareValues(int x, int y)
		{
return x - y;
		}

	public override int Offset(int a, int b)
		{
return a + b;
		}
	}
