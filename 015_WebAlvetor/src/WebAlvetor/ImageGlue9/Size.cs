using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// Size structure.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct Size {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _w;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int _h;

		/// <summary>
		/// &lt;0,0&gt;.
		/// </summary>
		public static readonly Size Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="Size"/> struct.
		/// </summary>
		/// <param name="width">A width.</param>
		/// <param name="height">A height.</param>
		public Size(int width, int height) {
			_w = width;
			_h = height;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Size"/> struct.
		/// </summary>
		/// <param name="pt">A point.</param>
		public Size(Point pt) {
			_w = pt.X;
			_h = pt.Y;
		}

		/// <summary>
		/// Width.
		/// </summary>
		public int Width {
			get { return _w; }
			set { _w = value; }
		}

		/// <summary>
		/// Height.
		/// </summary>
		public int Height {
			get { return _h; }
			set { _h = value; }
		}

		/// <summary>
		/// Whether the size is empty.
		/// </summary>
		public bool IsEmpty {
			// Only (0,0) is empty. A size such as (0,5) or (-3,0) is not.
			get { return _w == 0 && _h == 0; }
		}

		/// <summary>
		/// Whether the object is a size and equals this size.
		/// </summary>
		/// <param name="obj">An object.</param>
		/// <returns>Whether the object is a size and equals this size.</returns>
		public override bool Equals(object obj) {
			// Only a boxed Size can match. A SizeF with the same values gives false.
			return (obj is Size && (Size)obj == this);
		}

		/// <summary>
		/// Whether the size equals another using the supplied epsilon.
		/// </summary>
		/// <param name="s">A size.</param>
		/// <param name="epsilon">An epsilon.</param>
		/// <returns>Whether the size equals another using the supplied epsilon.</returns>
		public bool Equals(Size s, int epsilon) {
			// The test is strict, so an epsilon of 1 demands exact equality and 0 or less never
			// matches. For example, (10,10) and (12,10) need an epsilon of 3.
			return Math.Abs(Width - s.Width) < epsilon && Math.Abs(Height - s.Height) < epsilon;
		}

		/// <summary>
		/// A hash code.
		/// </summary>
		/// <returns>A hash code.</returns>
		public override int GetHashCode() {
			// Int hashes equal the value, so (2,3) hashes to (437 + 2) * 23 + 3 = 10100. Large
			// values wrap, because the default context is unchecked.
			return (437 + _w.GetHashCode()) * 23 + _h.GetHashCode();
		}

		/// <summary>
		/// A string description.
		/// </summary>
		/// <returns>A string description.</returns>
		public override string ToString() {
			return $"Size:[{Width}, {Height}";
		}

		/// <summary>
		/// The size with each component rounded upwards.
		/// </summary>
		/// <param name="sz">The source size.</param>
		/// <returns>The size with each component rounded upwards.</returns>
		public static Size Ceiling(SizeF sz) {
			// For example, 2.1 becomes 3 and -2.9 becomes -2. NaN or values beyond the int range
			// give an unspecified result from the cast.
			return new Size((int)Math.Ceiling(sz.Width), (int)Math.Ceiling(sz.Height));
		}

		/// <summary>
		/// The size with each component rounded to the nearest integer.
		/// </summary>
		/// <param name="sz">The source size.</param>
		/// <returns>The size with each component rounded to the nearest integer.</returns>
		public static Size Round(SizeF sz) {
			// Math.Round defaults to round-half-to-even, so 2.5 becomes 2 and 3.5 becomes 4.
			return new Size((int)Math.Round(sz.Width), (int)Math.Round(sz.Height));
		}

		/// <summary>
		/// The size with each component truncated to an integer.
		/// </summary>
		/// <param name="sz">The source size.</param>
		/// <returns>The size with each component truncated to an integer.</returns>
		public static Size Truncate(SizeF sz) {
			// The fraction is dropped toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
			return new Size((int)Math.Truncate(sz.Width), (int)Math.Truncate(sz.Height));
		}

		/// <summary>
		/// The sum of two sizes.
		/// </summary>
		/// <param name="sz1">A size.</param>
		/// <param name="sz2">A size.</param>
		/// <returns>The sum of two sizes.</returns>
		public static Size Add(Size sz1, Size sz2) {
			return sz1 + sz2;
		}

		/// <summary>
		/// The difference of two sizes.
		/// </summary>
		/// <param name="sz1">A size.</param>
		/// <param name="sz2">A size.</param>
		/// <returns>The difference of two sizes.</returns>
		public static Size Subtract(Size sz1, Size sz2) {
			return sz1 - sz2;
		}

		/// <summary>
		/// The sum of two sizes.
		/// </summary>
		/// <param name="sz1">A size.</param>
		/// <param name="sz2">A size.</param>
		/// <returns>The sum of two sizes.</returns>
		public static Size operator +(Size sz1, Size sz2) {
			// Component sums wrap on int overflow instead of throwing.
			return new Size(sz1._w + sz2._w, sz1._h + sz2._h);
		}

		/// <summary>
		/// The difference of two sizes.
		/// </summary>
		/// <param name="sz1">A size.</param>
		/// <param name="sz2">A size.</param>
		/// <returns>The difference of two sizes.</returns>
		public static Size operator -(Size sz1, Size sz2) {
			return new Size(sz1._w - sz2._w, sz1._h - sz2._h);
		}

		/// <summary>
		/// The inverse size.
		/// </summary>
		/// <param name="a">A size.</param>
		/// <returns>The inverse size.</returns>
		public static Size operator -(Size a) {
			return new Size(-a.Width, -a.Height);
		}

		/// <summary>
		/// Whether two sizes are equal.
		/// </summary>
		/// <param name="sz1">A size.</param>
		/// <param name="sz2">A size.</param>
		/// <returns>Whether two sizes are equal.</returns>
		public static bool operator ==(Size sz1, Size sz2) {
			return sz1._w == sz2._w && sz1._h == sz2._h;
		}

		/// <summary>
		/// Whether two sizes are not equal.
		/// </summary>
		/// <param name="sz1">A size.</param>
		/// <param name="sz2">A size.</param>
		/// <returns>Whether two sizes are not equal.</returns>
		public static bool operator !=(Size sz1, Size sz2) {
			return !(sz1 == sz2);
		}

		/// <summary>
		/// The size as a point.
		/// </summary>
		/// <param name="size">A size.</param>
		/// <returns>The size as a point.</returns>
		public static explicit operator Point(Size size) {
			return new Point(size._w, size._h);
		}

		/// <summary>
		/// The point as a floating point size.
		/// </summary>
		/// <param name="size">A size.</param>
		/// <returns>The point as a floating point size.</returns>
		public static implicit operator SizeF(Size size) {
			// This conversion is lossless, since every int is exact in a double.
			return new SizeF(size._w, size._h);
		}

		/// <summary>
		/// Scales the current rectangle by the specified X and Y values.
		/// </summary>
		/// <param name="sx">Value used to scale the X dimension.</param>
		/// <param name="sy">Value used to scale the Y dimension.</param>
		public void Scale(double sx, double sy) {
			// Each axis rounds half to even, so a width of 5 scaled by 0.5 gives 2, not 3.
			Width = (int)Math.Round(Width * sx);
			Height = (int)Math.Round(Height * sy);
		}

		/// <summary>
		/// Tweens between two sizes.
		/// </summary>
		/// <param name="first">The first size.</param>
		/// <param name="last">The second size.</param>
		/// <param name="t">The factor [0..1] between one size and the other.</param>
		/// <returns>A tween between the two sizes.</returns>
		public static Size Tween(Size first, Size last, double t) {
			// The exact blend is rounded once, so (1,1) to (1,1) at t = 0.5 gives (1,1). t is not
			// clamped, so values outside [0..1] extrapolate.
			return Round(SizeF.Tween(first, last, t));
		}

		/// <summary>
		/// The size multiplied by a factor.
		/// </summary>
		/// <param name="a">A size.</param>
		/// <param name="b">A factor.</param>
		/// <returns>The scaled size.</returns>
		public static Size operator *(Size a, double b) {
			return new Size((int)Math.Round(a.Width * b), (int)Math.Round(a.Height * b));
		}

		/// <summary>
		/// The size multiplied by a factor.
		/// </summary>
		/// <param name="b">A factor.</param>
		/// <param name="a">A size.</param>
		/// <returns>The scaled size.</returns>
		public static Size operator *(double b, Size a) {
			return new Size((int)Math.Round(a.Width * b), (int)Math.Round(a.Height * b));
		}

		/// <summary>
		/// The size divided by a factor.
		/// </summary>
		/// <param name="a">A size.</param>
		/// <param name="b">A divisor.</param>
		/// <returns>The scaled size.</returns>
		public static Size operator /(Size a, double b) {
			// A zero divisor gives an infinite or NaN quotient, and its cast to int is
			// unspecified.
			return new Size((int)Math.Round(a.Width / b), (int)Math.Round(a.Height / b));
		}
	}
}
