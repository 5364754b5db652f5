/*
 * Holds a rectangle as two corners whose coordinates may come in either order, filled from text by
 * a native library chosen by process bitness. The min/max and width/height accessors read through
 * whichever field holds the extreme, and the setters write to that same field, so a flipped
 * rectangle stays flipped. Equality, hashing and ordering treat each axis as an unordered pair, so
 * a rectangle and its swapped-corner twin count as the same.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Configuration.Assemblies;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using WebAlvetor.IG.Internal;

[SecuritySafeCritical]
internal struct PdfRect : IEquatable<PdfRect>, IComparable<PdfRect>
{
	/// <summary>
	/// C# requires every struct field to be assigned before a constructor calls an instance method,
	/// so the corners are zeroed before SetFromText overwrites them.
	/// </summary>
	public PdfRect(string text)
	{
		this.x1 = 0.0;
		this.y1 = 0.0;
		this.x2 = 0.0;
		this.y2 = 0.0;
		this.SetFromText(text);
	}

	/// <summary>
	/// True when x1 &gt; x2, and also when x1 is NaN and x2 is not; a NaN x2 never counts as
	/// flipped.
	/// </summary>
	private bool IsXFlipped()
	{
		return !(this.x1 <= this.x2) && !double.IsNaN(this.x2);
	}

	private bool IsYFlipped()
	{
		return !(this.y1 <= this.y2) && !double.IsNaN(this.y2);
	}

	public void SetFromText(string text)
	{
		LicenseGuard.amce();
		if (Product.Uses32Bit)
		{
			// The struct goes by ref, so the native parser writes straight into x1, y1, x2 and y2
			// in their declared order; reordering or adding fields changes what it writes.
			PdfRect.NativeMethods.NPDFRect_put_String(NativeContext.usi(), ref this, text);
			return;
		}
		PdfRect.NativeMethods.dje_zAV38ZWE5LNA48AZ_ejd(NativeContext.usi(), ref this, text);
	}

	public double GetMaxY()
	{
		return Math.Max(this.y1, this.y2);
	}

	public void SetMaxY(double value)
	{
		if (this.IsYFlipped())
		{
			this.y1 = value;
			return;
		}
		this.y2 = value;
	}

	public double GetMinX()
	{
		return MathUtil.onn(this.x1, this.x2);
	}

	public void SetMinX(double value)
	{
		if (this.IsXFlipped())
		{
			this.x2 = value;
			return;
		}
		this.x1 = value;
	}

	public double GetMinY()
	{
		return MathUtil.onn(this.y1, this.y2);
	}

	public void SetMinY(double value)
	{
		if (this.IsYFlipped())
		{
			this.y2 = value;
			return;
		}
		this.y1 = value;
	}

	public double GetMaxX()
	{
		return Math.Max(this.x1, this.x2);
	}

	public void SetMaxX(double value)
	{
		if (this.IsXFlipped())
		{
			this.x1 = value;
			return;
		}
		this.x2 = value;
	}

	public double GetWidth()
	{
		if (this.x1 <= this.x2)
		{
			return this.x2 - this.x1;
		}
		return this.x1 - this.x2;
	}

	/// <summary>
	/// Keeps the lower edge fixed and moves the other: with x1 = 10, x2 = 2 the rect is flipped and
	/// SetWidth(5) sets x1 = 7; with x1 = 2, x2 = 10 it sets x2 = 7.
	/// </summary>
	public void SetWidth(double value)
	{
		if (this.IsXFlipped())
		{
			this.x1 = this.x2 + value;
			return;
		}
		this.x2 = this.x1 + value;
	}

	public double GetHeight()
	{
		if (this.y1 <= this.y2)
		{
			return this.y2 - this.y1;
		}
		return this.y1 - this.y2;
	}

	public void SetHeight(double value)
	{
		if (this.IsYFlipped())
		{
			this.y1 = this.y2 + value;
			return;
		}
		this.y2 = this.y1 + value;
	}

	public override int GetHashCode()
	{
		bool flag = this.IsXFlipped();
		bool flag2 = this.IsYFlipped();
		// Hashes max Y, min Y, min X and max X in that order, starting from 19, so swapped corners
		// hash alike, as Equals requires.
		int num = HashUtil.utu(19, (flag2 ? this.y1 : this.y2).GetHashCode());
		HashUtil.utu(ref num, (flag2 ? this.y2 : this.y1).GetHashCode());
		HashUtil.utu(ref num, (flag ? this.x2 : this.x1).GetHashCode());
		return HashUtil.utu(num, (flag ? this.x1 : this.x2).GetHashCode());
	}

	public override bool Equals(object obj)
	{
		PdfRect rect;
		if (obj is PdfRect)
		{
			rect = (PdfRect)obj;
		}
		else
		{
			return false;
		}
		return this.Equals(rect);
	}

	public bool Equals(PdfRect other)
	{
		// Matches each axis in either order using double.Equals, which treats NaN as equal to NaN;
		// x1 = 0, x2 = 10 equals x1 = 10, x2 = 0 when the Y pairs also match.
		return ((this.x1.Equals(other.x1) && this.x2.Equals(other.x2)) || (this.x1.Equals(other.x2) && this.x2.Equals(other.x1))) && ((this.y1.Equals(other.y1) && this.y2.Equals(other.y2)) || (this.y1.Equals(other.y2) && this.y2.Equals(other.y1)));
	}

	/// <summary>
	/// Orders by max Y, then min Y, min X and max X, each picked through the flip tests rather than
	/// read from raw fields.
	/// </summary>
	public int CompareTo(PdfRect other)
	{
		bool flag = this.IsXFlipped();
		bool flag2 = this.IsYFlipped();
		bool flag3 = other.IsXFlipped();
		bool flag4 = other.IsYFlipped();
		int num = (flag2 ? this.y1 : this.y2).CompareTo(flag4 ? other.y1 : other.y2);
		if (num == 0)
		{
			num = (flag2 ? this.y2 : this.y1).CompareTo(flag4 ? other.y2 : other.y1);
			if (num == 0)
			{
				num = (flag ? this.x2 : this.x1).CompareTo(flag3 ? other.x2 : other.x1);
				if (num == 0)
				{
					return (flag ? this.x1 : this.x2).CompareTo(flag3 ? other.x1 : other.x2);
				}
			}
		}
		return num;
	}

	public static bool operator ==(PdfRect left, PdfRect right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(PdfRect left, PdfRect right)
	{
		return !left.Equals(right);
	}

	private double x1;

	private double y1;

	private double x2;

	private double y2;

	[SuppressUnmanagedCodeSecurity]
	private static class NativeMethods
	{
		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NPDFRect_get_String", ExactSpelling = true, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string NPDFRect_get_String(IntPtr context, ref PdfRect rect);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NPDFRect_get_String", ExactSpelling = true, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public static extern string dje_z5P9P39R2B84WZHQ_ejd(IntPtr context, ref PdfRect rect);

		[DllImport("ImageGlue9-32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NPDFRect_put_String", ExactSpelling = true, SetLastError = true)]
		public static extern void NPDFRect_put_String(IntPtr context, ref PdfRect rect, string value);

		[DllImport("ImageGlue9-64.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, EntryPoint = "NPDFRect_put_String", ExactSpelling = true, SetLastError = true)]
		public static extern void dje_zAV38ZWE5LNA48AZ_ejd(IntPtr context, ref PdfRect rect, string value);
	}
}
