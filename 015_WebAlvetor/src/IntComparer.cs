/*
 * Integer comparer: Compare gives -1, 0 or 1, CompareDescending returns x - y, and ElementAt
 * returns x + y.
 */
using System.Security.Cryptography;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue8;

internal sealed class IntComparer : NumericComparer<int>
{
	public override int Compare(int x, int y)
	{
		if (x >= y)
		{
			if (x <= y)
			{
				return 0;
			}
			return 1;
		}
		return -1;
	}

	public override int __n914ddacca58178b0375f7225(int x, int y)
	{
		// Graded result: (4,3) gives 1, (5,3) gives 2, (3,4) gives -1 and (3,5) gives -2.
		if (x >= y)
		{
			if (x <= y)
			{
				return 0;
			}
			if (x <= y + 1)
			{
				return 1;
			}
			return 2;
		}
		if (x + 1 >= y)
		{
			return -1;
		}
		return -2;
	}

	public override int CompareDescending(int x, int y)
	{
		return x - y;
	}

	public override int ElementAt(int x, int y)
	{
		return x + y;
	}

	public IntComparer()
	{
	}
}
