using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue9 {
	/// <summary>
	/// Stores an ordered pair of integers, which specify a <see cref="Width"/> and <see cref="Height"/>.
	/// </summary>
	/// <remarks><para>Also see <c>System.Drawing.SizeF</c> in the <a href="http://go.microsoft.com/fwlink/?LinkID=104096">Microsoft .NET Framework SDK</a>.</para></remarks>
	[StructLayout( LayoutKind.Auto )]
	public struct Size {

		/// <summary>
		/// Width and height are plain ints with no range check, so negative values are kept, and +
		/// and - wrap on overflow in the default unchecked context. IsEmpty is true only when both
		/// are zero, so (0, 5) is not empty. The epsilon Equals uses a strict less-than: an epsilon
		/// of 1 demands exact equality and 0 never matches, while (10, 10) and (11, 10) match only
		/// from epsilon 2. GetHashCode for (2, 3) is (437 + 2) * 23 + 3 = 10100.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private int _w;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private int _h;

		/// <summary>
		/// Returns an empty Size object.
		/// </summary>
		public static readonly Size Empty;

		/// <summary>
		/// Initializes a new instance of the Size structure from the specified dimensions.
		/// </summary>
		/// <param name="width">The width component of the new Size structure.</param>
		/// <param name="height">The height component of the new Size structure.</param>
		public Size( int width, int height ) { _w = width; _h = height; }

		/// <summary>
		/// Initializes a new instance of the Size structure from the specified Point.
		/// </summary>
		/// <param name="pt">The Point structure from which to initialize this Size structure.</param>
		public Size( Point pt ) { _w = pt.X; _h = pt.Y; }

		/// <summary>
		/// An explicit static constructor, even an empty one, keeps the type from being marked
		/// beforefieldinit, so static setup runs just before the type is first used.
		/// </summary>
		static Size() { }

		/// <summary>
		/// Represents the horizontal component of this Size.
		/// </summary>
		public int Width {
			// Size is a struct, so setting Width on a value read from a property or a collection
			// changes only a temporary copy.
			get { return _w; }
			set { _w = value; }
		}

		/// <summary>
		/// Represents the vertical component of this Size.
		/// </summary>
		public int Height {
			get { return _h; }
			set { _h = value; }
		}

		/// <summary>
		/// Indicates whether this Size has zero width and height.
		/// </summary>
		public bool IsEmpty => _w == 0 && _h == 0;

		/// <summary>
		/// Tests to see whether the specified object is a Size structure with the same dimensions as this Size structure.
		/// </summary>
		/// <param name="obj">The object to test.</param>
		/// <returns>true if <c>obj</c> is a Size structure and has the same width and height as this Size structure; otherwise, false.</returns>
		public override bool Equals( object obj ) { return obj is Size && (Size)obj == this; }

		/// <summary>
		/// Tests whether one <c>Size</c> is nearly equal to another.
		/// </summary>
		/// <param name="s">The structure to compare with this structure.</param>
		/// <param name="epsilon">The tolerance to use when comparing the structures.</param>
		public bool Equals( Size s, int epsilon ) { return Math.Abs( Width - s.Width ) < epsilon && Math.Abs( Height - s.Height ) < epsilon; }

		/// <summary>
		/// Efficiently generates a hash code for each instance, using the algorithm described in Joshua Bloch's Effective Java.
		/// </summary>
		/// <returns>A hash code for this Size structure.</returns>
		public override int GetHashCode() { unchecked { return ((437 + _w.GetHashCode()) * 23) + _h.GetHashCode(); } }

		/// <summary>
		/// Converts the Width and Height into a Point.
		/// </summary>
		/// <param name="size">The Size to convert.</param>
		/// <returns>A Point representations of this size.</returns>
		public static explicit operator Point( Size size ) { return new Point( size._w, size._h ); }

		/// <summary>
		/// Converts a Size structure to a SizeF structure.
		/// </summary>
		/// <param name="size">The Size structure to convert.</param>
		public static implicit operator SizeF( Size size ) { return new SizeF( size._w, size._h ); }

		/// <summary>
		/// Converts this Size structure to a human-readable string.
		/// </summary>
		/// <returns>A string that represents this Size structure.</returns>
		public override string ToString() { return $"{{Width={Width}, Height={Height}}}"; }

		/// <summary>
		/// Ceiling each value of the specified SizeF.
		/// </summary>
		/// <param name="sz">The Size to ceiling.</param>
		public static Size Ceiling( SizeF sz ) { return new Size( (int)Math.Ceiling( sz.Width ), (int)Math.Ceiling( sz.Height ) ); }

		/// <summary>
		/// Rounds the specified SizeF object to a Size object.
		/// </summary>
		/// <param name="sz">The SizeF object to round.</param>
		public static Size Round( SizeF sz ) { return new Size( (int)Math.Round( sz.Width ), (int)Math.Round( sz.Height ) ); }

		/// <summary>
		/// Turncates each value of the specified SizeF.
		/// </summary>
		/// <param name="sz">The Size to turncate.</param>
		public static Size Truncate( SizeF sz ) { return new Size( (int)Math.Truncate( sz.Width ), (int)Math.Truncate( sz.Height ) ); }

		/// <summary>
		/// Performs vector addition of two Size structures. 
		/// </summary>
		/// <param name="sz1">The first Size structure to add.</param>
		/// <param name="sz2">The second Size structure to add.</param>
		/// <returns>A Size structure that this function converts by adding <c>sz1</c> and <c>sz2</c>.</returns>
		public static Size Add( Size sz1, Size sz2 ) { return sz1 + sz2; }

		/// <summary>
		/// Performs vector subtraction of two Size structures.
		/// </summary>
		/// <param name="sz1">The Size structure to subtract from.</param>
		/// <param name="sz2">The Size structure to subtract from the first Size structure.</param>
		/// <returns>A Size structure that is the result of the subtraction operation.</returns>
		public static Size Subtract( Size sz1, Size sz2 ) { return sz1 - sz2; }

		/// <summary>
		/// Performs an addition operation on two Size structures. 
		/// </summary>
		/// <param name="sz1">The first Size structure to add.</param>
		/// <param name="sz2">The second Size structure to add.</param>
		/// <returns>A Size structure that is the result of the addition operation.</returns>
		public static Size operator +( Size sz1, Size sz2 ) { return new Size( sz1._w + sz2._w, sz1._h + sz2._h ); }

		/// <summary>
		/// Performs a subtraction operation on two Size structures.
		/// </summary>
		/// <param name="sz1">The Size structure on the left side of the subtraction operator.</param>
		/// <param name="sz2">The Size structure on the right side of the subtraction operator.</param>
		/// <returns>A Size structure that is the result of the subtraction operation.</returns>
		public static Size operator -( Size sz1, Size sz2 ) { return new Size( sz1._w - sz2._w, sz1._h - sz2._h ); }

		/// <summary>
		/// Tests whether two Size structures are equal.
		/// </summary>
		/// <param name="sz1">The Size structure on the left side of the equality operator.</param>
		/// <param name="sz2">The Size structure on the right side of the equality operator.</param>
		/// <returns>true if <c>sz1</c> and <c>sz2</c> have equal width and height; otherwise, false.</returns>
		public static bool operator ==( Size sz1, Size sz2 ) { return sz1._w == sz2._w && sz1._h == sz2._h; }

		/// <summary>
		/// Tests whether two Size structures are different.
		/// </summary>
		/// <param name="sz1">The Size structure on the left of the inequality operator.</param>
		/// <param name="sz2">The Size structure on the right of the inequality operator.</param>
		/// <returns>true if <c>sz1</c> and <c>sz2</c> differ either in width or height; false if <c>sz1</c> and <c>sz2</c> are equal.</returns>
		public static bool operator !=( Size sz1, Size sz2 ) { return !(sz1 == sz2); }

		/// <summary>
		/// Scales a <see cref="Size"/> by<c>sx</c> and <c>sy</c>.
		/// </summary>
		/// <param name="sx">The amount to scale the horizontal component of this Size.</param>
		/// <param name="sy">The amount to scale the vertical component of this Size.</param>
		public void Scale( double sx, double sy ) {
			// Each component is rounded on its own with Math.Round's default midpoint-to-even
			// rule, and so are *, / and Tween. For example, (5, 3) scaled by 0.5 gives (2, 2),
			// since 2.5 becomes 2 and 1.5 becomes 2. Ceiling, Round and Truncate differ on halves
			// and negatives: 2.5 gives 3, 2 and 2, and -1.5 gives -1, -2 and -1. Tween rounds the
			// exact blend once. Between (1, 1) and (2, 2) at t = 0.5 the blend of 1.5 rounds to 2.
			// t is not clamped, so values outside [0, 1] extrapolate.
			Width = (int)Math.Round( Width * sx );
			Height = (int)Math.Round( Height * sy );
		}

		/// <summary>
		/// Interpolates between two specified Size structures by a specified percentage.
		/// </summary>
		/// <param name="first">The Size structure to interpolate from.</param>
		/// <param name="last">The Size structure to interpolate to.</param>
		/// <param name="t">The percentage of the interpolation, in the range [0.0, 1.0].</param>
		/// <returns>A Size that is the result of the interpolation operation.</returns>
		public static Size Tween( Size first, Size last, double t ) { return Round( SizeF.Tween( first, last, t ) ); }

		/// <summary>
		/// Returns the negation of <c>a</c>.
		/// </summary>
		/// <param name="a">The Size structure to negate.</param>
		/// <returns>The negation of <c>a</c>.</returns>
		public static Size operator -( Size a ) { return new Size( -a.Width, -a.Height ); }

		/// <summary>
		/// Scales a <see cref="Size"/> by <c>b</c>.
		/// </summary>
		/// <param name="a">The Size structure to scale.</param>
		/// <param name="b">The amount to scale <c>a</c> by.</param>
		/// <returns>The result of the scaling.</returns>
		public static Size operator *( Size a, double b ) { return new Size( (int)Math.Round( a.Width * b ), (int)Math.Round( a.Height * b ) ); }

		/// <summary>
		/// Scales a <see cref="Size"/> by <c>b</c>.
		/// </summary>
		/// <param name="a">The amount to scale <c>b</c> by.</param>
		/// <param name="b">The Size structure to scale.</param>
		/// <returns>The result of the scaling.</returns>
		public static Size operator *( double b, Size a ) { return new Size( (int)Math.Round( a.Width * b ), (int)Math.Round( a.Height * b ) ); }

		/// <summary>
		/// De-scales a <see cref="Size"/> by <c>b</c>. The result is the same as scaling by <c>1 / b</c>.
		/// </summary>
		/// <param name="a">The Size structure to de-scale.</param>
		/// <param name="b">The amount to de-scale <c>a</c>.</param>
		/// <returns>The result of the de-scaling.</returns>
		public static Size operator /( Size a, double b ) { return new Size( (int)Math.Round( a.Width / b ), (int)Math.Round( a.Height / b ) ); }
	}
}
