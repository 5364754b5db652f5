/*
 * Blends two values of the same kind by a 16-bit weight: scale 0 yields the first value, 65535
 * yields the second, and values in between mix the two linearly. Every overload reduces to the
 * double version and applies it field by field to points, rectangles, colours and matrix entries.
 */
using System;

internal static class Interpolator
{
	/// <summary>
	/// The blend stays within 0..255 because it is a weighted average. Convert.ToByte rounds to the
	/// nearest value and does not truncate; for example, scale 32768 between 0 and 255 gives about
	/// 127.502, which becomes 128.
	/// </summary>
	public static byte Interpolate(ushort scale, byte a, byte b)
	{
		return Convert.ToByte(Interpolate(scale, a, (double)b));
	}

	/// <summary>
	/// The weights are (65535 − scale) and scale, and they sum to 65535. Example: scale 16384 from
	/// 0 to 100 gives 100·16384/65535 ≈ 25.0.
	/// </summary>
	public static double Interpolate(ushort scale, double a, double b)
	{
		return (a * (65535 - scale) + b * scale) / 65535.0;
	}

	public static PointD Interpolate(ushort scale, IntPair pt1, IntPair pt2)
	{
		return new PointD(Interpolate(scale, pt1.First, pt2.First), Interpolate(scale, pt1.Second, pt2.Second));
	}

	public static PointD Interpolate(ushort scale, PointD pt1, PointD pt2)
	{
		return new PointD(Interpolate(scale, pt1.X, pt2.X), Interpolate(scale, pt1.Y, pt2.Y));
	}

	public static DoublePoint Interpolate(ushort scale, IntPoint4 pt1, IntPoint4 pt2)
	{
		return new DoublePoint(Interpolate(scale, pt1.X, pt2.X), Interpolate(scale, pt1.Y, pt2.Y));
	}

	public static DoublePoint Interpolate(ushort scale, DoublePoint pt1, DoublePoint pt2)
	{
		return new DoublePoint(Interpolate(scale, pt1.X, pt2.X), Interpolate(scale, pt1.Y, pt2.Y));
	}

	public static Bounds3 Interpolate(ushort scale, Bounds2 r1, Bounds2 r2)
	{
		return new Bounds3(Interpolate(scale, r1.X, r2.X), Interpolate(scale, r1.Y, r2.Y), Interpolate(scale, r1.Width, r2.Width), Interpolate(scale, r1.Height, r2.Height));
	}

	public static Color32 Interpolate(ushort scale, Color32 c1, Color32 c2)
	{
		return Color32.FromBytes(Interpolate(scale, c1.R, c2.R), Interpolate(scale, c1.G, c2.G), Interpolate(scale, c1.B, c2.B), Interpolate(scale, c1.A, c2.A));
	}

	/// <summary>
	/// The corner values become doubles before blending. They are passed by position in the order
	/// CornerOne, CornerThree, CornerFour, CornerTwo, followed by OffsetX and OffsetY, so keep this
	/// order in line with AffineMatrix3's constructor.
	/// </summary>
	public static AffineMatrix3 Interpolate(ushort scale, ref TransformState m1, ref TransformState m2)
	{
		return new AffineMatrix3(Interpolate(scale, m1.CornerOne.ToDouble(), m2.CornerOne.ToDouble()), Interpolate(scale, m1.CornerThree.ToDouble(), m2.CornerThree.ToDouble()), Interpolate(scale, m1.CornerFour.ToDouble(), m2.CornerFour.ToDouble()), Interpolate(scale, m1.CornerTwo.ToDouble(), m2.CornerTwo.ToDouble()), Interpolate(scale, m1.OffsetX, m2.OffsetX), Interpolate(scale, m1.OffsetY, m2.OffsetY));
	}
}
