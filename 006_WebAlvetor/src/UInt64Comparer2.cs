/*
 * Orders IConvertible values by converting them to ulong with the invariant culture. Difference
 * returns -2 to 2: ±1 for neighboring values, ±2 for values further apart, and 0 for equal ones.
 */
using System;

internal sealed class UInt64Comparer2<T0>: PrimitiveComparer<T0>
where T0: struct, IConvertible {
	public UInt64Comparer2() { }

	public override int Compare(T0 left, T0 right) {
		ulong q = left.ToUInt64(System.Globalization.CultureInfo.InvariantCulture);
		ulong o = right.ToUInt64(System.Globalization.CultureInfo.InvariantCulture);
		if (q < o)
			return -1;
		if (q > o)
			return 1;
		return 0;
	}

	public override int Difference(T0 left, T0 right) {
		ulong q = left.ToUInt64(System.Globalization.CultureInfo.InvariantCulture);
		ulong o = right.ToUInt64(System.Globalization.CultureInfo.InvariantCulture);
		if (q < o) {
			// This holds only when o equals q + 1. For example, 4 and 5 give -1, while 3 and 7
			// give -2.
			if (q + 1UL >= o)
				return -1;
			return -2;
		}

		if (q > o) {
			if (q > o + 1UL)
				return 2;
			return 1;
		}

		return 0;
	}

	public override int CompareValues(T0 left, T0 right) {
		return Compare(left, right);
	}

	public override T0 Offset(T0 value, int delta) {
		// A negative delta cast to ulong wraps, so the addition subtracts modulo 2^64. For
		// example, 10 plus (ulong)(-3) gives 7.
		return (T0)(object)(value.ToUInt64(System.Globalization.CultureInfo.InvariantCulture) + (ulong)delta);
	}
}
