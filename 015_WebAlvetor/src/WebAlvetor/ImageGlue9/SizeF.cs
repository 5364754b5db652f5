using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// SizeF structure.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct SizeF {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double _w;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double _h;

		/// <summary>
		/// Only X and Y are read.
		/// </summary>
		internal SizeF(DoublePoint3 v) {
			_w = v.X;
			_h = v.Y;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SizeF"/> struct.
		/// </summary>
		/// <param name="width">A width.</param>
		/// <param name="height">A height.</param>
		public SizeF(double width, double height) {
			_w = width;
			_h = height;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SizeF"/> struct.
		/// </summary>
		/// <param name="pt">A point.</param>
		public SizeF(PointF pt) {
			_w = pt.X;
			_h = pt.Y;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SizeF"/> struct.
		/// </summary>
		/// <param name="sz">A size.</param>
		public SizeF(SizeF sz) {
			_w = sz._w;
			_h = sz._h;
		}

		/// <summary>
		/// &lt;0,0&gt;.
		/// </summary>
		public static SizeF Empty => new SizeF();

		/// <summary>
		/// &lt;Inf,Inf&gt;.
		/// </summary>
		public static SizeF Infinite => new SizeF(double.PositiveInfinity, double.PositiveInfinity);

		/// <summary>
		/// Width.
		/// </summary>
		public double Width {
			get { return _w; }
			set { _w = value; }
		}

		/// <summary>
		/// Height.
		/// </summary>
		public double Height {
			get { return _h; }
			set { _h = value; }
		}

		/// <summary>
		/// Whether the size is empty.
		/// </summary>
		public bool IsEmpty {
			// This is an exact comparison. (1e-12, 0) is not empty, and neither is Infinite.
			get { return _w == 0 && _h == 0; }
		}

		/// <summary>
		/// Whether the object is a size and equals this size.
		/// </summary>
		/// <param name="obj">An object.</param>
		/// <returns>Whether the object is a size and equals this size.</returns>
		public override bool Equals(object obj) {
			// A NaN component makes a size unequal to itself, here and in ==.
			return (obj is SizeF && (SizeF)obj == this);
		}

		/// <summary>
		/// Whether the size equals another using the supplied epsilon.
		/// </summary>
		/// <param name="s">A size.</param>
		/// <param name="epsilon">An epsilon.</param>
		/// <returns>Whether the size equals another using the supplied epsilon.</returns>
		public bool Equals(SizeF s, double epsilon) {
			// The test is strict, so an epsilon of 0 never matches. Any NaN difference fails too,
			// including Infinite against Infinite.
			return Math.Abs(Width - s.Width) < epsilon && Math.Abs(Height - s.Height) < epsilon;
		}

		/// <summary>
		/// A hash code.
		/// </summary>
		/// <returns>A hash code.</returns>
		public override int GetHashCode() {
			// This uses the same mixing as Size.GetHashCode, applied to the double hashes.
			return (437 + _w.GetHashCode()) * 23 + _h.GetHashCode();
		}

		/// <summary>
		/// A string description.
		/// </summary>
		/// <returns>A string description.</returns>
		public override string ToString() {
			return $"Size:[{Width}, {Height}";
		}

		internal DoublePoint3 ToSizeV() {
			return new DoublePoint3(_w, _h);
		}

		/// <summary>
		/// The size as a point.
		/// </summary>
		/// <returns>The size as a point.</returns>
		public PointF ToPointF() {
			return new PointF(_w, _h);
		}

		/// <summary>
		/// The size as a size.
		/// </summary>
		/// <returns>The size as a size.</returns>
		public Size ToSize() {
			// The casts truncate toward zero, so (2.7, -2.7) becomes (2, -2). The explicit (Size)
			// conversion turns the same value into (3, -3).
			return new Size((int)_w, (int)_h);
		}

		/// <summary>
		/// The sum of two sizes.
		/// </summary>
		/// <returns>The sum of two sizes.</returns>
		public static SizeF Add(SizeF sz1, SizeF sz2) {
			return sz1 + sz2;
		}

		/// <summary>
		/// The difference of two sizes.
		/// </summary>
		/// <returns>The difference of two sizes.</returns>
		public static SizeF Subtract(SizeF sz1, SizeF sz2) {
			return sz1 - sz2;
		}

		/// <summary>
		/// The sum of two sizes.
		/// </summary>
		/// <param name="sz1">A size.</param>
		/// <param name="sz2">A size.</param>
		/// <returns>The sum of two sizes.</returns>
		public static SizeF operator +(SizeF sz1, SizeF sz2) {
			return new SizeF(sz1._w + sz2._w, sz1._h + sz2._h);
		}

		/// <summary>
		/// The difference of two sizes.
		/// </summary>
		/// <param name="sz1">A size.</param>
		/// <param name="sz2">A size.</param>
		/// <returns>The difference of two sizes.</returns>
		public static SizeF operator -(SizeF sz1, SizeF sz2) {
			return new SizeF(sz1._w - sz2._w, sz1._h - sz2._h);
		}

		/// <summary>
		/// The inverse size.
		/// </summary>
		/// <param name="a">A size.</param>
		/// <returns>The inverse size.</returns>
		public static SizeF operator -(SizeF a) {
			return new SizeF(-a.Width, -a.Height);
		}

		/// <summary>
		/// Whether two sizes are equal.
		/// </summary>
		/// <param name="sz1">A size.</param>
		/// <param name="sz2">A size.</param>
		/// <returns>Whether two sizes are equal.</returns>
		public static bool operator ==(SizeF sz1, SizeF sz2) {
			return sz1._w == sz2._w && sz1._h == sz2._h;
		}

		/// <summary>
		/// Whether two sizes are not equal.
		/// </summary>
		/// <param name="sz1">A size.</param>
		/// <param name="sz2">A size.</param>
		/// <returns>Whether two sizes are not equal.</returns>
		public static bool operator !=(SizeF sz1, SizeF sz2) {
			return !(sz1 == sz2);
		}

		/// <summary>
		/// The size as a point.
		/// </summary>
		/// <param name="size">A size.</param>
		/// <returns>The size as a point.</returns>
		public static explicit operator PointF(SizeF size) {
			return new PointF(size._w, size._h);
		}

		/// <summary>
		/// The size as an integer size.
		/// </summary>
		/// <param name="size">A size.</param>
		/// <returns>The size as an integer size.</returns>
		public static explicit operator Size(SizeF size) {
			// Rounds half to even, so (2.5, 3.5) becomes (2, 4). Use ToSize or Size.Truncate to
			// truncate, and Size.Ceiling to round up.
			return new Size((int)Math.Round(size._w), (int)Math.Round(size._h));
		}

		/// <summary>
		/// Scales the current rectangle by the specified X and Y values.
		/// </summary>
		/// <param name="sx">Value used to scale the X dimension.</param>
		/// <param name="sy">Value used to scale the Y dimension.</param>
		public void Scale(double sx, double sy) {
			// No rounding happens here, unlike Size.Scale. Scaling Infinite by 0 yields NaN.
			Width *= sx;
			Height *= sy;
		}

		/// <summary>
		/// Tweens between two sizes.
		/// </summary>
		/// <param name="first">The first size.</param>
		/// <param name="last">The second size.</param>
		/// <param name="t">The factor [0..1] between one size and the other.</param>
		/// <returns>A tween between the two sizes.</returns>
		public static SizeF Tween(SizeF first, SizeF last, double t) {
			// The interpolation is exact, so (1,1) to (2,2) at t = 0.5 gives (1.5,1.5). A t
			// outside [0..1] extrapolates.
			return first * (1 - t) + last * t;
		}

		/// <summary>
		/// The size multiplied by a factor.
		/// </summary>
		/// <param name="a">A size.</param>
		/// <param name="b">A factor.</param>
		/// <returns>The scaled size.</returns>
		public static SizeF operator *(SizeF a, double b) {
			return new SizeF(a.Width * b, a.Height * b);
		}

		/// <summary>
		/// The size multiplied by a factor.
		/// </summary>
		/// <param name="b">A factor.</param>
		/// <param name="a">A size.</param>
		/// <returns>The scaled size.</returns>
		public static SizeF operator *(double b, SizeF a) {
			return new SizeF(a.Width * b, a.Height * b);
		}

		/// <summary>
		/// The size divided by a factor.
		/// </summary>
		/// <param name="a">A size.</param>
		/// <param name="b">A divisor.</param>
		/// <returns>The scaled size.</returns>
		public static SizeF operator /(SizeF a, double b) {
			// Division by zero does not throw: (3,0) / 0 gives (+Infinity, NaN).
			return new SizeF(a.Width / b, a.Height / b);
		}
	}
}
