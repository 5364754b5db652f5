/*
 * Linear blending between two values with a 16-bit weight, where 0 yields the start value and
 * 65535 the end value; each overload splits its type into doubles and blends every component
 * independently.
 */
using System;

  internal static class Interpolator
  {
    /// <summary>
    /// Convert.ToByte rounds the blended double to the nearest byte; weight 32768 from 0 to 255
    /// gives about 127.50, which becomes 128.
    /// </summary>
    public static byte Interpolate(ushort weight, byte from, byte to)
    {
      return Convert.ToByte(Interpolator.Interpolate(weight, (double) from, (double) to));
    }

    /// <summary>
    /// Computes from·(65535−w)/65535 + to·w/65535; w=16384 from 0 to 100 gives about 25.0.
    /// </summary>
    public static double Interpolate(ushort weight, double from, double to)
    {
      return (from * (double) (65535 - weight) + to * (double) weight) / 65535.0;
    }

    public static Point2D Interpolate(ushort weight, IntPair from, IntPair to)
    {
      return new Point2D(Interpolator.Interpolate(weight, (double) from.X, (double) to.X), Interpolator.Interpolate(weight, (double) from.Y, (double) to.Y));
    }

    public static Point2D Interpolate(ushort weight, Point2D from, Point2D to)
    {
      return new Point2D(Interpolator.Interpolate(weight, from.X, to.X), Interpolator.Interpolate(weight, from.Y, to.Y));
    }

    /// <summary>
    /// Rows map to the X component of the result and columns to Y.
    /// </summary>
    public static PointD Interpolate(ushort weight, GridCell from, GridCell to)
    {
      return new PointD(Interpolator.Interpolate(weight, (double) from.Row, (double) to.Row), Interpolator.Interpolate(weight, (double) from.Column, (double) to.Column));
    }

    public static PointD Interpolate(ushort weight, PointD from, PointD to)
    {
      return new PointD(Interpolator.Interpolate(weight, from.X, to.X), Interpolator.Interpolate(weight, from.Y, to.Y));
    }

    public static BoundingBox2 Interpolate(ushort weight, BoundingBox from, BoundingBox to)
    {
      return new BoundingBox2(Interpolator.Interpolate(weight, (double) from.X, (double) to.X), Interpolator.Interpolate(weight, (double) from.Y, (double) to.Y), Interpolator.Interpolate(weight, (double) from.Width, (double) to.Width), Interpolator.Interpolate(weight, (double) from.Height, (double) to.Height));
    }

    public static ColorValue2 Interpolate(ushort weight, ColorValue2 from, ColorValue2 to)
    {
      return ColorValue2.FromComponents(Interpolator.Interpolate(weight, from.Red, to.Red), Interpolator.Interpolate(weight, from.Green, to.Green), Interpolator.Interpolate(weight, from.Blue, to.Blue), Interpolator.Interpolate(weight, from.Alpha, to.Alpha));
    }

    /// <summary>
    /// All six affine entries are blended separately, so intermediate matrices are component-wise
    /// mixes rather than interpolated rotations.
    /// </summary>
    public static Matrix2 Interpolate(ushort weight, ref AffineTransform from, ref AffineTransform to)
    {
      return new Matrix2(Interpolator.Interpolate(weight, from.M11.ToDouble(), to.M11.ToDouble()), Interpolator.Interpolate(weight, from.M12.ToDouble(), to.M12.ToDouble()), Interpolator.Interpolate(weight, from.M21.ToDouble(), to.M21.ToDouble()), Interpolator.Interpolate(weight, from.M22.ToDouble(), to.M22.ToDouble()), Interpolator.Interpolate(weight, (double) from.OffsetX, (double) to.OffsetX), Interpolator.Interpolate(weight, (double) from.OffsetY, (double) to.OffsetY));
    }
  }
