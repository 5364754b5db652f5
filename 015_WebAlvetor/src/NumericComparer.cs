/*
 * A comparer for integral value types, with one shared instance per T0 chosen once by Create from
 * T0's TypeCode. An exact primitive match gets its dedicated subclass. Another T0 with the same
 * TypeCode gets the generic class listed beside it. For example, an enum over int has TypeCode
 * Int32 but is not int, so it gets pd<T0>. Instance returns the cached object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal abstract class NumericComparer<T0> : IOrderedComparer<T0>, IComparer<T0> where T0 : struct, IConvertible {
		public abstract int Compare (T0 x, T0 y);

		public abstract int __n914ddacca58178b0375f7225 (T0 x, T0 y);

		public abstract int CompareDescending (T0 x, T0 y);

		public abstract T0 ElementAt (T0 value, int index);

		protected NumericComparer () {}

		/// <summary>
		/// Runs once per closed type. An unsupported T0 such as double or bool makes Create throw
		/// NotSupportedException, which surfaces as TypeInitializationException on first use.
		/// </summary>
		static NumericComparer<T0> shared = NumericComparer<T0>.Create ();

		static NumericComparer<T0> Create () {
			switch (Type.GetTypeCode (typeof(T0))) {
				case TypeCode.Char: return typeof (T0) == typeof (char) ? new anh () as NumericComparer<T0> : new bfb<T0> ();
				case TypeCode.SByte: return typeof (T0) == typeof (sbyte) ? new SByteComparer () as NumericComparer<T0> : new bfb<T0> ();
				case TypeCode.Byte: return typeof (T0) == typeof (byte) ? new ByteComparer () as NumericComparer<T0> : new bfb<T0> ();
				case TypeCode.Int16: return typeof (T0) == typeof (short) ? new bnp () as NumericComparer<T0> : new bfb<T0> ();
				case TypeCode.UInt16: return typeof (T0) == typeof (ushort) ? new UShortComparer () as NumericComparer<T0> : new bfb<T0> ();
				case TypeCode.Int32: return typeof (T0) == typeof (int) ? new IntComparer () as NumericComparer<T0> : new pd<T0> ();
				case TypeCode.UInt32: return typeof (T0) == typeof (uint) ? new UIntComparer () as NumericComparer<T0> : new UnsignedComparer<T0> ();
				case TypeCode.Int64: return typeof (T0) == typeof (long) ? new bw () as NumericComparer<T0> : new dkv<T0> ();
				case TypeCode.UInt64: return typeof (T0) == typeof (ulong) ? new bie () as NumericComparer<T0> : new UnsignedComparer2<T0> ();
				default: throw new System.NotSupportedException (StringTable.adwg (1990646605) + typeof (T0).ToString () + StringTable.adwg (1990523426));
			}
		}

		public static NumericComparer<T0> Instance () {
			return shared;
		}
	
}
