using System;
using System.Drawing;

namespace WebAlvetor.FlashEngine
{
	/// <summary>Supports math functions using ratios.</summary>
	internal static class RatioMath
	{
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public static byte Interpolate (ushort ratio, byte v0, byte v1) {
			// Convert.ToByte rounds the blended value to the nearest byte, with midpoints going to
			// the even value.
			return Convert.ToByte (Interpolate (ratio, (double)v0, (double)v1));
		}
		
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public static double Interpolate (ushort ratio, double v0, double v1) {
			// A ratio of 0 gives v0 and 65535 gives v1, with a linear blend in between. For
			// example, ratio 32768 on 0 and 255 gives about 127.5.
			return (v0 * (65535 - ratio) + v1 * ratio) / 65535.0;
		}
		
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public static PointF Interpolate (ushort ratio, Point v0, Point v1) {
			return new PointF (
				(float) Interpolate (ratio, (double)v0.X, (double)v1.X),
				(float) Interpolate (ratio, (double)v0.Y, (double)v1.Y)
			);
		}
		
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public static PointF Interpolate (ushort ratio, PointF v0, PointF v1) {
			return new PointF (
				(float) Interpolate (ratio, (double)v0.X, (double)v1.X),
				(float) Interpolate (ratio, (double)v0.Y, (double)v1.Y)
			);
		}
		
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public static SizeF Interpolate (ushort ratio, Size v0, Size v1) {
			return new SizeF (
				(float) Interpolate (ratio, (double)v0.Width, (double)v1.Width),
				(float) Interpolate (ratio, (double)v0.Height, (double)v1.Height)
			);
		}
		
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public static SizeF Interpolate (ushort ratio, SizeF v0, SizeF v1) {
			return new SizeF (
				(float) Interpolate (ratio, (double)v0.Width, (double)v1.Width),
				(float) Interpolate (ratio, (double)v0.Height, (double)v1.Height)
			);
		}
		
		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public static RectangleF Interpolate (ushort ratio, Rectangle v0, Rectangle v1) {
			return new RectangleF (
				(float) Interpolate (ratio, (double)v0.X, (double)v1.X),
				(float) Interpolate (ratio, (double)v0.Y, (double)v1.Y),
				(float) Interpolate (ratio, (double)v0.Width, (double)v1.Width),
				(float) Interpolate (ratio, (double)v0.Height, (double)v1.Height)
			);
		}

		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public static Color Interpolate (ushort ratio, Color v0, Color v1) {
			// Each colour channel, including alpha, is blended and rounded on its own.
			return Color.FromArgb (Interpolate (ratio, v0.A, v1.A), Interpolate (ratio, v0.R, v1.R), Interpolate (ratio, v0.G, v1.G), Interpolate (ratio, v0.B, v1.B));
		}

		/// <summary>Interpolates the two values, based on the given ratio.</summary>
		public static MatrixD Interpolate (ushort ratio, ref SwfMatrix v0, ref SwfMatrix v1) {
			// The scale and skew terms are blended from their fractional values, and the
			// translation terms from their raw values. The blended matrix comes out in double
			// precision.
			return new MatrixD (
				Interpolate (ratio, v0.ScaleX.Float, v1.ScaleX.Float),
				Interpolate (ratio, v0.RotateSkew0.Float, v1.RotateSkew0.Float),
				Interpolate (ratio, v0.RotateSkew1.Float, v1.RotateSkew1.Float),
				Interpolate (ratio, v0.ScaleY.Float, v1.ScaleY.Float),
				Interpolate (ratio, (double)v0.TranslateX, (double)v1.TranslateX),
				Interpolate (ratio, (double)v0.TranslateY, (double)v1.TranslateY)
			);
		}
	}
}
