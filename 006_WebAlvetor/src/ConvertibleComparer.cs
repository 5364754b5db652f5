/*
 * Orders convertible value types by their Int32 value under the invariant culture; Compare and
 * Difference both return x minus y.
 */
using System;
using System.Globalization;

internal sealed class ConvertibleComparer<T0> : PrimitiveComparer<T0> where T0 : struct, IConvertible {
	public override int Compare(T0 x, T0 y) {
		return CompareValues(x, y);
	}

	public override int Difference(T0 x, T0 y) {
		return CompareValues(x, y);
	}

	public override int CompareValues(T0 x, T0 y) {
		return x.ToInt32(CultureInfo.InvariantCulture) - y.ToInt32(CultureInfo.InvariantCulture);
	}

	public override T0 Offset(T0 value, int delta) {
		// The boxed Int32 unboxes only to int or to an enum backed by int.
		return (T0)(object)(value.ToInt32(CultureInfo.InvariantCulture) + delta);
	}
}
