/*
 * Supplies one shared comparer for each primitive integral or char value type, chosen by type code
 * when the closed generic type is first used. Create returns a dedicated comparer when T0 is
 * exactly the matching built-in type. It returns a generic fallback when T0 only reports that type
 * code, as an enum does with its underlying type. Any other type code throws NotSupportedException
 * during static initialization, so callers see it wrapped in TypeInitializationException.
 */
using System;
using System.Collections.Generic;

internal abstract partial class PrimitiveComparer<T0> : IOrderedComparer<T0>, IComparer<T0> where T0 : struct, IConvertible
{
	/// <summary>
	/// Created once for each closed T0 by the static initializer, and GetInstance returns this same
	/// object every time.
	/// </summary>
	private static PrimitiveComparer<T0> instance = PrimitiveComparer<T0>.Create();

	public abstract int Compare(T0 x, T0 y);

	protected PrimitiveComparer()
	{
	}

	public abstract int Difference(T0 x, T0 y);

	public abstract int CompareValues(T0 x, T0 y);

	public abstract T0 Offset(T0 value, int amount);

	private static PrimitiveComparer<T0> Create()
	{
		switch (Type.GetTypeCode(typeof(T0)))
		{
		case TypeCode.Char:
			if (typeof(T0) != typeof(char))
			{
				return new ConvertibleComparer<T0>();
			}
			// The cast goes through object because a concrete comparer cannot be converted to
			// PrimitiveComparer<T0> directly. The as operator yields null instead of throwing if
			// the types do not match.
			return (object)new CharComparer() as PrimitiveComparer<T0>;
		case TypeCode.SByte:
			if (typeof(T0) != typeof(sbyte))
			{
				return new ConvertibleComparer<T0>();
			}
			return (object)new SByteComparer() as PrimitiveComparer<T0>;
		case TypeCode.Byte:
			if (typeof(T0) != typeof(byte))
			{
				return new ConvertibleComparer<T0>();
			}
			return (object)new ByteArithmetic() as PrimitiveComparer<T0>;
		case TypeCode.Int16:
			if (typeof(T0) != typeof(short))
			{
				return new ConvertibleComparer<T0>();
			}
			return (object)new ShortComparer() as PrimitiveComparer<T0>;
		case TypeCode.UInt16:
			if (typeof(T0) != typeof(ushort))
			{
				return new ConvertibleComparer<T0>();
			}
			return (object)new UShortComparer() as PrimitiveComparer<T0>;
		case TypeCode.Int32:
			if (typeof(T0) != typeof(int))
			{
				return new ConvertibleComparer2<T0>();
			}
			return (object)new IntComparer() as PrimitiveComparer<T0>;
		case TypeCode.UInt32:
			if (typeof(T0) != typeof(uint))
			{
				return new UnsignedComparer<T0>();
			}
			return (object)new UIntComparer() as PrimitiveComparer<T0>;
		case TypeCode.Int64:
			if (typeof(T0) != typeof(long))
			{
				return new IntegralComparer<T0>();
			}
			return (object)new LongComparer() as PrimitiveComparer<T0>;
		case TypeCode.UInt64:
			if (typeof(T0) != typeof(ulong))
			{
				return new UInt64Comparer2<T0>();
			}
			return (object)new UInt64Comparer() as PrimitiveComparer<T0>;
		// Reached for value types whose type code is, for example, Boolean, Single, Double,
		// Decimal or DateTime.
		default:
			throw new NotSupportedException(ManifestStrings.ResolveString(-42186141) + typeof(T0).ToString() + ManifestStrings.ResolveString(-42046708));
		}
	}

	public static PrimitiveComparer<T0> GetInstance()
	{
		return PrimitiveComparer<T0>.instance;
	}
}
