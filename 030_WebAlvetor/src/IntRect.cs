/*
 * Holds an integer rectangle as a mutable value type with an origin and a size, and derives its
 * edges and corners by adding Width and Height to X and Y. Size and origin can be read or replaced
 * as IntPair and Point2 values, and equality compares all four fields.
 */
using System;
using System.Runtime.InteropServices;
#pragma warning disable CS1591

[StructLayout(LayoutKind.Auto)]
internal struct IntRect : IEquatable<IntRect>
{
	public Int32 X;
	public Int32 Y;
	public Int32 Width;
	public Int32 Height;

	public IntRect(Int32 x, Int32 y, Int32 width, Int32 height)
	{
		this.X = x;
		this.Y = y;
		this.Width = width;
		this.Height = height;
	}

	public Int32 GetX()
	{
		return this.X;
	}
	/// <summary>
	/// Adds without a range check, so X 10 with Width 5 gives 15; the same sum gives the TopRight
	/// and BottomRight x coordinate.
	/// </summary>
	public Int32 GetRight()
	{
		return this.X + this.Width;
	}
	public Int32 GetY()
	{
		return this.Y;
	}
	public Int32 GetBottom()
	{
		return this.Y + this.Height;
	}

	public IntPair ToSize()
	{
		return new IntPair(Width, Height);
	}
	public void SetSize(IntPair value)
	{
		Width = value.First;
		Height = value.Second;
	}
	public Point2 ToPoint()
	{
		return new Point2(X, Y);
	}
	public void SetPoint(Point2 value)
	{
		X = value.X;
		Y = value.Y;
	}
	public Point2 TopRight()
	{
		return new Point2(X + Width, Y);
	}
	public Point2 BottomLeft()
	{
		return new Point2(X, Y + Height);
	}
	public Point2 BottomRight()
	{
		return new Point2(X + Width, Y + Height);
	}

	/// <summary>
	/// Defers to ValueType, so boxed comparisons and hashing use the runtime's field-based defaults
	/// rather than the typed Equals below.
	/// </summary>
	public override bool Equals(object obj)
	{
		return base.Equals(obj);
	}
	public override Int32 GetHashCode()
	{
		return base.GetHashCode();
	}

	public bool Equals(IntRect other)
	{
		return X.Equals(other.X) && Y.Equals(other.Y) && Width.Equals(other.Width) && Height.Equals(other.Height);
	}

	public static bool operator ==(IntRect a, IntRect b)
	{
		return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
	}
	/// <summary>
	/// Exact negation of ==, true as soon as any one of the four fields differs.
	/// </summary>
	public static bool operator !=(IntRect a, IntRect b)
	{
		return a.X != b.X || a.Y != b.Y || a.Width != b.Width || a.Height != b.Height;
	}
}
