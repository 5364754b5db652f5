/*
 * Holds a rectangle as two corners whose coordinates may come in either order on each axis.
 * Getters derive the edges with min and max, and setters write to whichever field currently holds
 * that edge, so the order is kept. Parsing from a string is done natively, filling the struct
 * through a ref parameter. Equality ignores corner order per axis, and hashing and comparison use
 * normalised edges (top, bottom, left, right) so they agree with it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using WebAlvetor.IG.Internal;

[SecuritySafeCritical]
internal struct DoubleRect : IEquatable<DoubleRect>, IComparable<DoubleRect> {
	/// <summary>
	/// The fields are passed by ref to native code in declaration order, so reordering them changes
	/// what the native side reads and writes.
	/// </summary>
	private double x1;
	private double y1;

	private double x2;

	private double y2;

	public DoubleRect(String value) {
		x1 = 0.0;
		y1 = 0.0;
		x2 = 0.0;
		y2 = 0.0;
		this.SetFromString(value);
	}

	/// <summary>
	/// Flipped when x1 &gt; x2, or when x1 is NaN and x2 is not; for example x1 = 10, x2 = 2 is
	/// flipped. A NaN x2 never counts as flipped.
	/// </summary>
	private bool IsXFlipped() {
		return !(x1 <= x2) && !(x2 != x2);
	}

	private bool IsYFlipped() {
		return !(y1 <= y2) && !(y2 != y2);
	}

	/// <summary>
	/// The native call writes all four fields through the ref parameter, bracketed by an ErrorTrap.
	/// </summary>
	public void SetFromString([In] String value) {
		ErrorTrap trap = ErrorTrap.Begin();
		if (Product.Uses32Bit) {
			RectNative.PutString32(AtomLifetime.GetContext(), ref this, value);
		} else {
			RectNative.PutString64(AtomLifetime.GetContext(), ref this, value);
		}

		trap.End(default(ErrorTrap.CallOutcome));
	}

	/// <summary>
	/// The larger y is the top.
	/// </summary>
	public double GetTop() {
		return Math.Max(y1, y2);
	}

	/// <summary>
	/// If the new top lies below the bottom the edges swap roles: y1 = 0, y2 = 10, SetTop(-5) sets
	/// y2 to -5, and GetTop then returns 0.
	/// </summary>
	public void SetTop(double value) {
		if (this.IsYFlipped()) {
			y1 = value;
		} else {
			y2 = value;
		}
	}

	public double GetLeft() {
		return DoubleMath.Min(x1, x2);
	}

	public void SetLeft(double value) {
		if (this.IsXFlipped()) {
			x2 = value;
		} else {
			x1 = value;
		}
	}

	public double GetBottom() {
		return DoubleMath.Min(y1, y2);
	}

	public void SetBottom(double value) {
		if (this.IsYFlipped()) {
			y2 = value;
		} else {
			y1 = value;
		}
	}

	public double GetRight() {
		return Math.Max(x1, x2);
	}

	public void SetRight(double value) {
		if (this.IsXFlipped()) {
			x1 = value;
		} else {
			x2 = value;
		}
	}

	/// <summary>
	/// Gives the absolute span, so the width is never negative unless a coordinate is NaN.
	/// </summary>
	public double GetWidth() {
		if (!(x1 > x2)) {
			return x2 - x1;
		}

		return x1 - x2;
	}

	/// <summary>
	/// Keeps the left edge fixed and moves the right: x1 = 10, x2 = 2 (flipped), SetWidth(5) sets
	/// x1 to 7, giving left 2 and right 7.
	/// </summary>
	public void SetWidth(double value) {
		if (this.IsXFlipped()) {
			x1 = x2 + value;
		} else {
			x2 = x1 + value;
		}
	}

	public double GetHeight() {
		if (!(y1 > y2)) {
			return y2 - y1;
		}

		return y1 - y2;
	}

	/// <summary>
	/// Keeps the bottom edge fixed and moves the top.
	/// </summary>
	public void SetHeight(double value) {
		if (this.IsYFlipped()) {
			y1 = y2 + value;
		} else {
			y2 = y1 + value;
		}
	}

	/// <summary>
	/// Hashes top, bottom, left and right in that order from seed 19, so corner-swapped rectangles
	/// hash the same, as Equals requires.
	/// </summary>
	public override int GetHashCode() {
		bool xFlipped = this.IsXFlipped();
		bool yFlipped = this.IsYFlipped();
		int hash = AtomStringReader.CombineHash(19, (yFlipped ? y1 : y2).GetHashCode());
		AtomStringReader.CombineHash(ref hash, (yFlipped ? y2 : y1).GetHashCode());
		AtomStringReader.CombineHash(ref hash, (xFlipped ? x2 : x1).GetHashCode());
		return AtomStringReader.CombineHash(hash, (xFlipped ? x1 : x2).GetHashCode());
	}

	public override bool Equals(Object obj) {
		DoubleRect rect;
		if (obj is DoubleRect) {
			rect = (DoubleRect)obj;
		} else {
			return false;
		}

		return Equals(rect);
	}

	/// <summary>
	/// Each axis matches if its pair is equal in either order; double.Equals counts NaN as equal to
	/// NaN.
	/// </summary>
	public bool Equals(DoubleRect other) {
		if (((x1.Equals(other.x1) && x2.Equals(other.x2)) ||
			(x1.Equals(other.x2) && x2.Equals(other.x1))) &&
			((y1.Equals(other.y1) && y2.Equals(other.y2)) ||
			(y1.Equals(other.y2)) && y2.Equals(other.y1)))
			return true;
		return false;
	}

	/// <summary>
	/// Orders by top, then bottom, then left, then right, using the same normalised edges as
	/// GetHashCode.
	/// </summary>
	public int CompareTo(DoubleRect other) {
		int result;
		double value;
		bool xFlipped = this.IsXFlipped();
		bool yFlipped = this.IsYFlipped();
		bool otherXFlipped = other.IsXFlipped();
		bool otherYFlipped = other.IsYFlipped();
		value = yFlipped ? y1 : y2;
		if ((result = value.CompareTo(otherYFlipped ? other.y1 : other.y2)) == 0) {
			value = yFlipped ? y2 : y1;
			if ((result = value.CompareTo(otherYFlipped ? other.y2 : other.y1)) == 0) {
				value = xFlipped ? x2 : x1;
				if ((result = value.CompareTo(otherXFlipped ? other.x2 : other.x1)) == 0) {
					value = xFlipped ? x1 : x2;
					return value.CompareTo(otherXFlipped ? other.x1 : other.x2);
				}

				return result;
			}

			return result;
		}

		return result;
	}

	public static bool operator ==(DoubleRect left, DoubleRect right) {
		return left.Equals(right);
	}

	public static bool operator !=(DoubleRect left, DoubleRect right) {
		return !left.Equals(right);
	}

	/// <summary>
	/// Every function has a 32-bit and a 64-bit import of the same entry point; callers choose by
	/// Product.Uses32Bit.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	private static class RectNative {
		[DllImport("libImageGlue9-32.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NPDFRect_get_String", ExactSpelling = true, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern String GetString32(IntPtr context, ref DoubleRect rect);

		[DllImport("libImageGlue9-64.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NPDFRect_get_String", ExactSpelling = true, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.LPWStr)]
		public static extern String GetString64(IntPtr context, ref DoubleRect rect);

		[DllImport("libImageGlue9-32.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NPDFRect_put_String", ExactSpelling = true, SetLastError = true)]
		public static extern void PutString32(IntPtr context, ref DoubleRect rect, String value);

		[DllImport("libImageGlue9-64.so", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NPDFRect_put_String", ExactSpelling = true, SetLastError = true)]
		public static extern void PutString64(IntPtr context, ref DoubleRect rect, String value);
	}
}
