/*
 * Mutable double-precision 2D point with length helpers, value equality and an implicit conversion
 * from IntPair.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal partial struct PointD : IEquatable<PointD>
{
	public double X;
	public double Y;

	public PointD(double x, double y)
	{
		X = x;
		Y = y;
	}

	public double LengthSquared()
	{
		return X * X + Y * Y;
	}

	public double Length()
	{
		return Math.Sqrt(X * X + Y * Y);
	}

	/// <summary>
	/// These two defer to the ValueType behaviour, while Equals(PointD) and the operators compare
	/// fields with double.Equals, under which NaN equals NaN.
	/// </summary>
	public override bool Equals(object other)
	{
		return base.Equals(other);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public bool Equals(PointD other)
	{
		return X.Equals(other.X) && Y.Equals(other.Y);
	}

	public static bool operator ==(PointD left, PointD right)
	{
		return left.X.Equals(right.X) && left.Y.Equals(right.Y);
	}

	public static bool operator !=(PointD left, PointD right)
	{
		return !left.X.Equals(right.X) || !left.Y.Equals(right.Y);
	}

	public static implicit operator PointD(IntPair value)
	{
		return new PointD(value.First, value.Second);
	}
}
