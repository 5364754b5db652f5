using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue8
{
	/// <summary>
	/// Represents an ordered pair of integer x- and y-coordinates that defines a
	/// point in a two-dimensional plane.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct Point
	{
		/// <summary>
		/// Hidden from the debugger so watch windows show X and Y once, through the properties.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _x;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _y;

		/// <summary>
		/// Creates a new <see cref="Point"/> from the specified co-ordinates.
		/// </summary>
		/// <param name="x">The horizontal position of the point.</param>
		/// <param name="y">The vertical position of the point.</param>
		public Point(int x, int y) { _x = x; _y = y; }

		/// <summary>
		/// Creates a new <see cref="Point"/> from a <see cref="Size"/>.
		/// </summary>
		/// <param name="sz">The size whose width and height become X and Y.</param>
		public Point(Size sz) { _x = sz.Width; _y = sz.Height; }

		/// <summary>
		/// Creates a new <see cref="Point"/> from a packed value holding X in the low word and Y in the high word.
		/// </summary>
		/// <param name="dw">The packed co-ordinates.</param>
		public Point(int dw) { _x = MathUtil.TruncateToShort(dw); _y = MathUtil.HighWord(dw); }

		/// <summary>
		/// A Static field representing an uninitialized Point.
		/// </summary>
		public static readonly Point Empty = new Point();
		// No need for assigning X=0, Y=0. By defintion, Point() is 0,0.

		/// <summary>
		/// Gets or sets the x-coordinate of this <see cref="Point"/>.
		/// </summary>
		public int X { get => _x; set => _x = value; }

		/// <summary>
		/// Gets or sets the y-coordinate of this <see cref="Point"/>.
		/// </summary>
		public int Y { get => _y; set => _y = value; }

		/// <summary>
		/// Returns true if X and Y are both equal to 0.
		/// </summary>
        public bool IsEmpty => _x == 0 && _y == 0;

        /// <summary>
        /// Returns true if 'obj' is a Point and is equal to this Point.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        public override bool Equals(object? obj) => obj is Point && this == (Point) obj;

        /// <summary>
        /// Is pt equal to this point within a tolerance epsilon in each of { X, Y }.
        /// </summary>
        /// <param name="p">Compare this point to objThis.</param>
        /// <param name="epsilon">Compare within an acceptable difference.</param>
        public bool Equals(Point p, int epsilon) => Math.Abs(X - p.X) < epsilon && Math.Abs(Y - p.Y) < epsilon;

        /// <summary>
        /// Generates a hash code for this Point object.
        /// </summary>
        /// <returns>Returns a hash code for this object.</returns>
        public override int GetHashCode() => unchecked((this._x.GetHashCode() + 391) * 23 + this._y.GetHashCode());

        /// <summary>
        /// Stringify this point object.
        /// </summary>
        /// <returns>Returns a debug-friendly string representation of this point.</returns>
        public override string ToString() => $"{StringTable.ResolveString(-42188422)}{X}{StringTable.ResolveString(-42188429)}{Y}";

		/// <summary>
		/// These internal conversions copy X and Y as they are; nothing here rounds or checks them.
		/// </summary>
		internal IntPoint2 ToPointVInt() => new IntPoint2(_x, _y);
		internal Point2D ToPointV() => new Point2D(_x, _y);

		/// <summary>
		/// Offset this Point by dx horizontally and dy vertically.
		/// </summary>
		/// <param name="dx">Amount to change the x-coordinate by.</param>
		/// <param name="dy">Amount to change the y-coordinate by.</param>
		public void Offset(int dx, int dy) { _x += dx; _y += dy; }

		/// <summary>
		/// Offset this Point by the X and Y values in pt.
		/// </summary>
		/// <param name="pt">The amounts to offset by.</param>
		public void Offset(Point pt) { _x += pt._x; _y += pt._y; }

		// Additional functionality
		/// <summary>
		/// Produce a new integer Point by rounding up (ceiling) from a floating point Point.
		/// </summary>
		/// <param name="pt">The point to round.</param>
		/// <returns>Returns the ceiling (round up) of <i>pt</i>.</returns>
		public static Point Ceiling(PointF pt) { return new Point((int) Math.Ceiling(pt.X), (int) Math.Ceiling(pt.Y)); }

		/// <summary>
		/// Produce a new integer Point by rounding a floating point Point to the nearest value.
		/// </summary>
		/// <param name="pt">The point to round.</param>
		/// <returns>Returns the rounded value of <i>pt</i>.</returns>
		public static Point Round(PointF pt) { return new Point((int) Math.Round(pt.X), (int) Math.Round(pt.Y)); }

		/// <summary>
		/// Produce a new integer Point by truncating floating point Point values ('chopping off' the remainder).
		/// </summary>
		/// <param name="pt">The point to truncate.</param>
		/// <returns>Returns <i>pt</i> truncated.</returns>
		public static Point Truncate(PointF pt) { return new Point((int) Math.Truncate(pt.X), (int) Math.Truncate(pt.Y)); }

		/// <summary>
		/// Compute the sum of a Point and a Size.
		/// </summary>
		/// <param name="pt">Base point.</param>
		/// <param name="sz">Size to add to <i>pt</i>.</param>
		/// <returns>Returns a new point that is the sum of <i>pt</i> and <i>sz</i>.</returns>
		public static Point Add(Point pt, Size sz) { return (pt) + (sz); }
		/// <summary>
		/// Compute the difference between a Point and a Size.
		/// </summary>
		/// <param name="pt">Base point.</param>
		/// <param name="sz">Size to subtract from <i>pt</i>.</param>
		/// <returns>Returns the difference between <i>pt</i> and <i>sz</i>.</returns>
		public static Point Subtract(Point pt, Size sz) { return (pt) - (sz); }

		/// <summary>
		/// Add a size to a point.
		/// </summary>
		public static Point operator +(Point pt, Size sz) => new Point(pt._x + sz.Width, pt._y + sz.Height);

		/// <summary>
		/// Subtract a size from a point.
		/// </summary>
		public static Point operator -(Point pt, Size sz) => new Point(pt._x - sz.Width, pt._y - sz.Height);

		/// <summary>
		/// Test two points for equality.
		/// </summary>
		public static bool operator ==(Point left, Point right) { return left._x == right._x && left._y == right._y; }

		/// <summary>
		/// Test two points for inequality.
		/// </summary>
		public static bool operator !=(Point left, Point right) { return !(left == right); }

        /// <summary>
        /// Convert a point to a size. Please note that no check is done to make sure that point is non-negative.
        /// </summary>
        public static explicit operator Size(Point point) => new Size(point._x, point._y);

        /// <summary>
        /// Implicit conversion to PointF.
        /// </summary>
        public static implicit operator PointF(Point point) => new PointF(point._x, point._y);

		/// <summary>
		/// Produce an array of points from an array of integer co-ordinate pairs.
		/// </summary>
		/// <param name="values">Array of x,y pairs defining a path.</param>
		/// <returns>Returns an array of <see cref="Point"/> objects from a sequential array of X,Y pairs.</returns>
		/// <exception cref="System.ArgumentException">Thrown if the array has an odd length.</exception>
		public static Point[] FromArray(int[] values)
		{
			// Values come in x,y pairs, so an odd count would leave a final x with no y. It is
			// rejected before any array is built. An empty array passes and gives an empty result.
			if (values.Length % 2 == 1)
			{
				throw new System.ArgumentException(StringTable.ResolveString(-42350071));
			}

			// Example: six values give three points.
			Point[] arr = new Point[values.Length / 2];
			int valueCounter = 0;
			for (int arrCounter = 0; arrCounter < arr.Length; arrCounter++)
			{
				// This relies on C# evaluating arguments left to right: the first increment reads
				// x and the second reads y. Example: {10, 20, 30, 40} gives (10,20) and (30,40).
				// Splitting this into separate statements must keep that order.
				arr[arrCounter] = new Point(values[valueCounter++], values[valueCounter++]);
			}
			return arr;
		}

		/// <summary>
		/// Produce an array of points from an array of floating point pairs.
		/// </summary>
		/// <param name="points">Array of PointF objects defining a path.</param>
		/// <returns>Returns an array of <see cref="Point"/> objects from an array of <see cref="PointF"/> objects.</returns>
		public static Point[] FromArray(PointF[] points)
		{
			// The output has the same length and order as the input; an empty input gives an empty
			// array.
			Point[] arr = new Point[points.Length];
			for (int arrCounter = 0; arrCounter < arr.Length; arrCounter++)
			{
				// This uses PointF's explicit conversion, so the rounding here follows that
				// operator rather than Ceiling, Round or Truncate above.
				arr[arrCounter] = (Point) points[arrCounter];
			}
			return arr;
		}

		/// <summary>
		/// Scale the co-ordinates by independent X,Y scale factors. Round to nearest integer value.
		/// </summary>
		public void Scale(double sx, double sy)
		{
			// Math.Round with no mode rounds halves to the nearest even integer. Example: X = 5
			// and sx = 0.5 give 2.5, stored as 2; X = 3 gives 1.5, also stored as 2. X and Y are
			// rounded separately, and repeated scaling can drift from one combined scale.
			X = (int) Math.Round(X * sx);
			Y = (int) Math.Round(Y * sy);
		}

		/// <summary>
		/// Linearly interpolate between two points in the target range [0,1].
		/// </summary>
		public static Point Tween(Point first, Point last, double t) => Round(PointF.Tween(first, last, t));

		/// <summary>
		/// Add two points.
		/// </summary>
		public static Point operator +(Point a, Point b) => new Point(a.X + b.X, a.Y + b.Y);

		/// <summary>
		/// Negate a point.
		/// </summary>
		public static Point operator -(Point a) => new Point(-a.X, -a.Y);

		/// <summary>
		/// Scale a point by a factor. Round to nearest integer value.
		/// </summary>
		public static Point operator *(Point a, double b) => new Point((int) Math.Round(a.X * b), (int) Math.Round(a.Y * b));

		/// <summary>
		/// Scale a point by a factor. Round to nearest integer value.
		/// </summary>
		public static Point operator *(double b, Point a) => new Point((int) Math.Round(a.X * b), (int) Math.Round(a.Y * b));

		/// <summary>
		/// Divide a point by a factor. Round to nearest integer value.
		/// </summary>
		public static Point operator /(Point a, double b) => new Point((int) Math.Round(a.X / b), (int) Math.Round(a.Y / b));

		/// <summary>
		/// Subtract one point from another.
		/// </summary>
		public static Point operator -(Point a, Point b) => new Point(a.X - b.X, a.Y - b.Y);
	}
}
