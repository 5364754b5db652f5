/*
 * Orders two native pointer values by their signed integer value, returning -1, 0 or 1.
 */
using System;

static internal class IntPtrComparer
{
	static public int CompareIntPtr( IntPtr aPtr, IntPtr bPtr )
	{
		// ToInt32 can throw for large 64-bit pointers, so the conversion width follows
		// IntPtr.Size.
		if ( IntPtr.Size <= 4 )
		{
			int a = aPtr.ToInt32();
			int b = bPtr.ToInt32();
			if ( a < b )
				return -1;
			else
			if ( a > b )
				return 1;
			else
				return 0;
		}
		else
		{
			long a = aPtr.ToInt64();
			long b = bPtr.ToInt64();
			if ( a < b )
				return -1;
			else
			if ( a > b )
				return 1;
			else
				return 0;
		}
	}
}
