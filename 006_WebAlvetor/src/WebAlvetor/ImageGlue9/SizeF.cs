using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue9 {
	/// <summary>
	/// Stores an ordered pair of floating-point numbers, which specify a <see cref="Width"/> and <see cref="Height"/>.
	/// </summary>
	/// <remarks><para>Also see <c>System.Drawing.SizeF</c> in the <a href="http://go.microsoft.com/fwlink/?LinkID=104096">Microsoft .NET Framework SDK</a>.</para></remarks>
	[StructLayout( LayoutKind.Auto )]
	public struct SizeF {

		/// <summary>
		/// Components are doubles with no range check, and infinities and NaN are kept. IsEmpty and
		/// == use exact comparison. Since -0.0 equals 0.0, a negated empty size is still empty. A
		/// NaN component makes a size unequal to itself, so Equals returns false even for the same
		/// value. Infinite is not empty. The epsilon Equals uses a strict less-than, and two
		/// Infinite sizes never match it, because infinity minus infinity is NaN.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private double _w;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private double _h;

		/// <summary>
		/// Maps X to width and Y to height. ToSizeV builds the reverse.
		/// </summary>
		internal SizeF( Point2D3 v ) {
			_w = v.X;
			_h = v.Y;
		}

		/// <summary>
		/// Initializes a new instance of the SizeF structure from the specified dimensions. 
		/// </summary>
		/// <param name="width">The width component of the new SizeF structure.</param>
		/// <param name="height">The height component of the new SizeF structure.</param>
		public SizeF( double width, double height ) { _w = width; _h = height; }

		/// <summary>
		/// Initializes a new instance of the SizeF structure from the specified Point.
		/// </summary>
		/// <param name="pt">The PointF structure from which to initialize this SizeF structure.</param>
		public SizeF( PointF pt ) { _w = pt.X; _h = pt.Y; }

		/// <summary>
		/// Initializes a new instance of the SizeF structure from the specified SizeF structure.
		/// </summary>
		/// <param name="sz">The SizeF structure from which to initialize this SizeF structure.</param>
		public SizeF( SizeF sz ) { _w = sz._w; _h = sz._h; }

		/// <summary>
		/// Returns a SizeF structure with dimensions of <c>0</c>.
		/// </summary>
		public static SizeF Empty => default( SizeF );

		/// <summary>
		/// Returns a SizeF structure that is infinitely large.
		/// </summary>
		public static SizeF Infinite => new SizeF( double.PositiveInfinity, double.PositiveInfinity );

		/// <summary>
		/// Represents the horizontal component of this SizeF.
		/// </summary>
		public double Width {
			// SizeF is a struct, so setting Width on a value read from a property or a collection
			// changes only a temporary copy.
			get { return _w; }
			set { _w = value; }
		}

		/// <summary>
		/// Represents the vertical component of this SizeF.
		/// </summary>
		public double Height {
			get { return _h; }
			set { _h = value; }
		}

		/// <summary>
		/// Indicates whether this SizeF has zero width and height.
		/// </summary>
		public bool IsEmpty => _w == 0.0 && _h == 0.0;

		/// <summary>
		/// Tests to see whether the specified object is a SizeF structure with the same dimensions as this SizeF structure.
		/// </summary>
		/// <param name="obj">The object to test.</param>
		/// <returns>true if <c>obj</c> is a SizeF structure and has the same width and height as this SizeF structure; otherwise, false.</returns>
		public override bool Equals( object obj ) { return obj is SizeF && (SizeF)obj == this; }

		/// <summary>
		/// Tests whether one <c>SizeF</c> is nearly equal to another.
		/// </summary>
		/// <param name="s">The structure to compare with this structure.</param>
		/// <param name="epsilon">The tolerance to use when comparing the structures.</param>
		public bool Equals( SizeF s, double epsilon ) { return Math.Abs( Width - s.Width ) < epsilon && Math.Abs( Height - s.Height ) < epsilon; }

		/// <summary>
		/// Efficiently generates a hash code for each instance, using the algorithm described in Joshua Bloch's Effective Java.
		/// </summary>
		/// <returns>A hash code for this SizeF structure.</returns>
		public override int GetHashCode() { unchecked { return ((437 + _w.GetHashCode()) * 23) + _h.GetHashCode(); } }

		/// <summary>
		/// Converts this SizeF structure to a human-readable string.
		/// </summary>
		/// <returns>A string that represents this SizeF structure.</returns>
		public override string ToString() { return $"{{Width={Width}, Height={Height}}}"; }

		/// <summary>
		/// The inverse of the Point2D3 constructor: width becomes X and height becomes Y.
		/// </summary>
		internal Point2D3 ToSizeV() { return new Point2D3( _w, _h ); }

		/// <summary>
		/// Converts this SizeF to a PointF.
		/// </summary>
		/// <returns>Returns a PointF structure representing the dimensions of the SizeF structure.</returns>
		public PointF ToPointF() { return new PointF( _w, _h ); }

		/// <summary>
		/// Converts this <see cref="SizeF"/> structure to a <see cref="Size"/>. 
		/// </summary>
		/// <returns>Returns a Size structure.</returns>
		public Size ToSize() { return new Size( (int)_w, (int)_h ); }

		/// <summary>
		/// Performs a vector addition of two SizeF objects.
		/// </summary>
		/// <param name="sz1">The first SizeF to add.</param>
		/// <param name="sz2">The second SizeF to add.</param>
		/// <returns>A SizeF structure that is the result of the addition.</returns>
		public static SizeF Add( SizeF sz1, SizeF sz2 ) { return sz1 + sz2; }

		/// <summary>
		/// Performs a vector subtraction of two SizeF objects.
		/// </summary>
		/// <param name="sz1">A SizeF to subtract from.</param>
		/// <param name="sz2">A SizeF to subtract from the first SizeF structure.</param>
		public static SizeF Subtract( SizeF sz1, SizeF sz2 ) { return sz1 - sz2; }

		/// <summary>
		/// Performs an addition operation on two SizeF structures.
		/// </summary>
		/// <param name="sz1">The first SizeF structure to add.</param>
		/// <param name="sz2">The second SizeF structure to add.</param>
		/// <returns>A SizeF structure that is the result of the addition operation.</returns>
		public static SizeF operator +( SizeF sz1, SizeF sz2 ) { return new SizeF( sz1._w + sz2._w, sz1._h + sz2._h ); }

		/// <summary>
		/// Performs a subtraction operation on two SizeF structures. 
		/// </summary>
		/// <param name="sz1">The SizeF structure on the left side of the subtraction operator.</param>
		/// <param name="sz2">The SizeF structure on the right side of the subtraction operator.</param>
		/// <returns>A SizeF structure that is the result of the subtraction operation.</returns>
		public static SizeF operator -( SizeF sz1, SizeF sz2 ) { return new SizeF( sz1._w - sz2._w, sz1._h - sz2._h ); }

		/// <summary>
		/// Tests whether two SizeF structures are equal.
		/// </summary>
		/// <param name="sz1">The SizeF structure on the left side of the equality operator.</param>
		/// <param name="sz2">The SizeF structure on the right of the equality operator.</param>
		/// <returns>true if <c>sz1</c> and <c>sz2</c> have equal width and height; otherwise, false.</returns>
		public static bool operator ==( SizeF sz1, SizeF sz2 ) { return sz1._w == sz2._w && sz1._h == sz2._h; }

		/// <summary>
		/// Tests whether two SizeF structures are different.
		/// </summary>
		/// <param name="sz1">The SizeF structure on the left of the inequality operator.</param>
		/// <param name="sz2">The SizeF structure on the right of the inequality operator.</param>
		/// <returns>true if <c>sz1</c> and <c>sz2</c> differ either in width or height; false if <c>sz1</c> and <c>sz2</c> are equal.</returns>
		public static bool operator !=( SizeF sz1, SizeF sz2 ) { return !(sz1 == sz2); }

		/// <summary>
		/// Converts the SizeF structure to a PointF structure.
		/// </summary>
		/// <param name="size">The SizeF structure to convert.</param>
		static public explicit operator PointF( SizeF size ) { return new PointF( size._w, size._h ); }

		/// <summary>
		/// Converts the SizeF structure to a Size structure.
		/// </summary>
		/// <param name="size">The SizeF structure to convert.</param>
		static public explicit operator Size( SizeF size ) { return new Size( (int)Math.Round( size._w ), (int)Math.Round( size._h ) ); }

		/// <summary>
		/// Scales a <see cref="SizeF"/> by<c>sx</c> and <c>sy</c>.
		/// </summary>
		/// <param name="sx">The amount to scale the horizontal component of this SizeF.</param>
		/// <param name="sy">The amount to scale the vertical component of this SizeF.</param>
		public void Scale( double sx, double sy ) {
			// Unlike Size.Scale, nothing is rounded here. Dividing by zero with / gives infinite
			// components, or NaN where a component is 0, and raises no exception. ToSize truncates
			// toward zero, while the explicit cast to Size rounds half to even: 2.9 gives 2 and 3,
			// -2.9 gives -2 and -3, and 2.5 gives 2 and 2. Tween is exact, so between (1, 1) and
			// (2, 2) at t = 0.5 it gives (1.5, 1.5).
			Width *= sx;
			Height *= sy;
		}

		/// <summary>
		/// Interpolates between two specified SizeF structures by a specified percentage.
		/// </summary>
		/// <param name="first">The SizeF structure to interpolate from.</param>
		/// <param name="last">The SizeF structure to interpolate to.</param>
		/// <param name="t">The percentage of the interpolation, in the range [0.0, 1.0].</param>
		/// <returns>A SizeF that is the result of the interpolation operation.</returns>
		public static SizeF Tween( SizeF first, SizeF last, double t ) { return first * ( 1.0 - t ) + last * t; }

		/// <summary>
		/// Returns the negation of <c>a</c>.
		/// </summary>
		/// <param name="a">The SizeF structure to negate.</param>
		/// <returns>The negation of <c>a</c>.</returns>
		public static SizeF operator -( SizeF a ) { return new SizeF( -a.Width, -a.Height ); }

		/// <summary>
		/// Scales a <see cref="SizeF"/> by <c>b</c>.
		/// </summary>
		/// <param name="a">The SizeF structure to scale.</param>
		/// <param name="b">The amount to scale <c>a</c> by.</param>
		/// <returns>The result of the scaling.</returns>
		public static SizeF operator *( SizeF a, double b ) { return new SizeF( a.Width * b, a.Height * b ); }

		/// <summary>
		/// Scales a <see cref="SizeF"/> by <c>b</c>.
		/// </summary>
		/// <param name="a">The SizeF structure to scale.</param>
		/// <param name="b">The amount to scale <c>a</c> by.</param>
		/// <returns>The result of the scaling.</returns>
		public static SizeF operator *( double b, SizeF a ) { return new SizeF( a.Width * b, a.Height * b ); }

		/// <summary>
		/// De-scales a <see cref="SizeF"/> by <c>b</c>. The result is the same as scaling by <c>1 / b</c>.
		/// </summary>
		/// <param name="a">The SizeF structure to de-scale.</param>
		/// <param name="b">The amount to de-scale <c>a</c>.</param>
		/// <returns>The result of the de-scaling.</returns>
		public static SizeF operator /( SizeF a, double b ) { return new SizeF( a.Width / b, a.Height / b ); }
	}
}
