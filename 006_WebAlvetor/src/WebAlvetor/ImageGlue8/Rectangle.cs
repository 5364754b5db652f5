using System;
using System.Runtime;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue8
{
	/// <summary>
	/// Stores a set of four integers that represent the location of
	/// left/top and right/bottom of a rectangle.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct Rectangle
	{
		/// <summary>
		/// Hidden from the debugger; the X, Y, Width, Height, Location and Size properties show the
		/// same data.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Point _loc;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Size _size;

		/// <summary>
		/// Create a new rectangle from { x, y } and { width, height }
		/// </summary>
		/// <param name="x">Left edge of the rect.</param>
		/// <param name="y">Top edge of the rect.</param>
		/// <param name="width">Width of the rect.</param>
		/// <param name="height">Height of the rect.</param>
		public Rectangle(int x, int y, int width, int height) { _loc = new Point(x, y); _size = new Size(width, height); }

		/// <summary>
		/// Create a rect from { x, y } and a <see cref="Size"/>.
		/// </summary>
		/// <param name="location">The position of the rectangle's top-left corner.</param>
		/// <param name="sz">The size of the Rectangle.</param>
		public Rectangle(Point location, Size sz) { _loc = location; _size = sz; }

		/// <summary>
		/// Represents a Rectangle with values X=0,Y=0,Width=0, and Height=0
		/// </summary>
		public static readonly Rectangle Empty = default;

		/// <summary>
		/// Create a new Rectangle from left, top, right, and bottom coordinates. The resulting Rectangle does not include edges (i.e. pixels or points along the right or bottom).
		/// </summary>
		/// <param name="left">Left edge of the rect.</param>
		/// <param name="top">Top edge of the rect.</param>
		/// <param name="right">Right edge of the rect.</param>
		/// <param name="bottom">Bottom edge of the rect.</param>
		/// <returns>Returns a new <see cref="Rectangle"/> from LTRB.</returns>
		public static Rectangle FromLTRB(int left, int top, int right, int bottom) { return new Rectangle(left, top, right - left, bottom - top); }

		/// <summary>
		/// Gets or sets the X coordinate of the left edge of this Rectangle.
		/// </summary>
		public int X { get => _loc.X; set => _loc.X = value; }
		/// <summary>
		/// Gets or sets the Y coordinate of the top edge of this Rectangle.
		/// </summary>
		public int Y { get => _loc.Y; set => _loc.Y = value; }
		/// <summary>
		/// Gets or sets the width of this Rectangle.
		/// </summary>
		public int Width { get => _size.Width; set => _size.Width = value; }
		/// <summary>
		/// Gets or sets the height of this Rectangle.
		/// </summary>
		public int Height { get => _size.Height; set => _size.Height = value; }

		/// <summary>
		/// Gets the upper-left coordinates of this Rectangle as a Point.
		/// </summary>
		public Point Location => _loc;

		/// <summary>
		/// Gets the width and height of this Rectangle in a Size object.
		/// </summary>
		public Size Size => _size;

        /// <summary>
        /// Gets the x-coordinate of the left edge of this Rectangle.
        /// </summary>
        public int Left => _loc.X;
        /// <summary>
        /// Gets the y-coordinate of the top edge of this Rectangle.
        /// </summary>
        public int Top => _loc.Y;
        /// <summary>
        /// Gets the x-coordinate of the right edge of this Rectangle.
        /// </summary>
        public int Right => _loc.X + _size.Width;
        /// <summary>
        /// Gets the y-coordinate of the bottom edge of this Rectangle.
        /// </summary>
        public int Bottom => _loc.Y + _size.Height;

        /// <summary>
        /// Test that this Rectangle is empty.
        /// </summary>
        public bool IsEmpty => _loc.IsEmpty && _size.IsEmpty;

        // Inside = top <= y < bottom and left <= x < right

        /// <summary>
        /// Tests whether obj is a Rectangle equivalent to this Rectangle.
        /// </summary>
        /// <param name="obj">Object to test.</param>
        public override bool Equals(object? obj) => obj is Rectangle && this == (Rectangle) obj;

        /// <summary>
        /// Tests whether rc is equivalent to this Rectangle within epsilon in LTRB.
        /// </summary>
        /// <param name="rc">Rectangle to test.</param>
        /// <param name="epsilon">Acceptable window within which to hold equivalence.</param>
        public bool Equals(Rectangle rc, int epsilon) => Math.Abs(Left - rc.Left) < epsilon && Math.Abs(Right - rc.Right) < epsilon && Math.Abs(Top - rc.Top) < epsilon && Math.Abs(Bottom - rc.Bottom) < epsilon;

        /// <summary>
        /// Hash this Rectangle for performance when testing equality.
        /// </summary>
        /// <returns>Returns a hash.</returns>
        public override int GetHashCode() => unchecked((this._loc.GetHashCode() + 667) * 23 + this._size.GetHashCode());

        /// <summary>
        /// Stringify this Rectangle.
        /// </summary>
        /// <returns>Returns a string representation of this Rectangle.</returns>
        public override string ToString() => $"{StringTable.ResolveString(-42188422)}{X}{StringTable.ResolveString(-42188429)}{Y}{StringTable.ResolveString(-42349978)}{Width}{StringTable.ResolveString(-42349967)}{Height}";

		internal Margins ToRectVInt() => new (_loc.X, _loc.Y, _size.Width, _size.Height);
		internal RectangleD ToRectV() => new (_loc.X, _loc.Y, _size.Width, _size.Height);

		/// <summary>
		/// Tests whether this <see cref="Rectangle"/> contains the specified point.
		/// </summary>
		/// <param name="x">X coordinate of the test point. Test point must be within the rectangle or on its left edge to return true.</param>
		/// <param name="y">Y coordinate of the test point. Test point must be within the rectangle or on its top edge to return true.</param>
		/// <returns>Return true if the specified point is contained within this rectangle.</returns>
		public bool Contains(int x, int y) { return x >= Left && x < Right && y >= Top && y < Bottom; }

		/// <summary>
		/// Tests whether this <see cref="Rectangle"/> contains the specified point.
		/// </summary>
		/// <param name="pt">The <see cref="Point"/> to test. Test point must be within the rectangle or on its left edge to return true.</param>
		/// <returns>Returns true if the specified point is contained within this rectangle.</returns>
		public bool Contains(Point pt) { return Contains(pt.X, pt.Y); }

		/// <summary>
		/// Tests whether this <see cref="Rectangle"/> contains the specified rectangle.
		/// </summary>
		/// <param name="rect">The test rect. Test rect must be entirely contained within the rectangle or entirely on its left edge to return true.</param>
		/// <returns>Returns true if this rectangle contains the test rect.</returns>
		public bool Contains(Rectangle rect) { return Left <= rect.Left && rect.Right <= Right && Top <= rect.Top && rect.Bottom <= Bottom; }

		/// <summary>
		/// Tests whether this <see cref="Rectangle"/> intersects the specified rectangle.
		/// </summary>
		/// <param name="rect">The test rectangle, the rectangle to check for intersection with these dimensions.</param>
		/// <returns>Returns true if the test rectangle intersects this rectangle in any way.</returns>
		public bool IntersectsWith(Rectangle rect) { return Left < rect.Right && rect.Left < Right && Top < rect.Bottom && rect.Top < Bottom; }

		/// <summary>
		/// Offset this rectangle both horizontally and vertically. Positive values move the rectangle right/down. Negative values move the rectangle left/up.
		/// </summary>
		/// <param name="dx">Amount to move horizontally.</param>
		/// <param name="dy">Amount to move vertically.</param>
		public void Offset(int dx, int dy) { _loc.Offset(dx, dy); }
		/// <summary>
		/// Offset this rectangle both horizontally and vertically. Positive values move the rectangle right/down. Negative values move the rectangle left/up.
		/// </summary>
		/// <param name="pt">Point containing the X and Y movement amounts.</param>
		public void Offset(Point pt) { _loc.Offset(pt); }

		/// <summary>
		/// Inflate this rectangle horizontally and vertically. Center the original rectangle. Use Height to expand vertically. Use Width to expand horizontally.
		/// </summary>
		/// <param name="width">Number of pixels to expand the rect on both the left and right sides. Negative values contract the rectangle.</param>
		/// <param name="height">Number of pixels to expand the rect on both the top and bottom. Negative values contract the rectangle.</param>
		public void Inflate(int width, int height)
		{
			// The location moves out by the amount and the size grows by twice it, so the
			// rectangle grows equally on both sides. Example: (10,10,20,20).Inflate(5,3) becomes
			// (5,7,30,26). A contraction larger than half the size leaves a negative Width or
			// Height; nothing clamps it.
			_loc.X -= width;
			_loc.Y -= height;
			Width += 2 * width;
			Height += 2 * height;
		}

		/// <summary>
		/// Expand the rectangle horizontally and vertically by the size passed. The new rectangle is expanded Width/2 left/right and Height/2 up/down. The original rectangle is centered.
		/// </summary>
		/// <param name="sz">The amount to expand.</param>
		public void Inflate(Size sz) { Inflate(sz.Width, sz.Height); }

		/// <summary>
		/// Modify this rectangle so it becomes the intersection of itself and another Rectangle.
		/// </summary>
		/// <param name="rect">Intersect the values in this Rectangle with both the values of the rect and this Rectangle. If the two rectangles do not intersect, all dimensions will be set to 0 (empty rect). If one of the two rectangles is empty, then the result will be an empty rect as well.</param>
		public void Intersect(Rectangle rect)
		{
			// x and width are reused for both axes: first for the new left edge and width, then
			// for the new top edge and height. Their zero starting values make every failed test
			// fall through to the empty result.
			int x = 0, width = 0;
			// If either rectangle has a zero or negative dimension, nothing is computed and the
			// result is Empty, whatever the positions.
			if (Width > 0 && Height > 0 && rect.Width > 0 && rect.Height > 0) {
				x = Math.Max(X, rect.X);
				// The overlap is measured from the larger left edge x. A result of zero or less
				// means the spans do not overlap horizontally.
				width = MathUtil.MinExtent(X, Width, rect.X, rect.Width, x);
			}
			if (width > 0)
			{
				// X and Width are written before the vertical test. That test reads only Y and
				// Height, so the order is harmless, and if it fails the else branch overwrites
				// these values anyway.
				_loc.X = x;
				_size.Width = width;
                x = Math.Max(Y, rect.Y);
                width = MathUtil.MinExtent(Y, Height, rect.Y, rect.Height, x);
            }
			// Here width holds the vertical overlap, or still the zero left by a failed horizontal
			// test.
			if (width > 0)
			{
				_loc.Y = x;
				_size.Height = width;
            }
			else
			{
				// Any non-overlap is reported as all zeros, which equals Empty, rather than as a
				// zero-size rectangle at the meeting edge.
				_loc.X = 0; _loc.Y = 0;
				_size.Width = 0; _size.Height = 0;
			}
		}

        // Additional functionality
        /// <summary>
        /// Round the Rectangle up so all values are integer.
        /// </summary>
        public static Rectangle Ceiling(RectangleF rect) { return new Rectangle(Point.Ceiling(rect.Location), Size.Ceiling(rect.Size)); }
        /// <summary>
        /// Round the Rectangle to integers.
        /// </summary>
        public static Rectangle Round(RectangleF rect) { return new Rectangle(Point.Round(rect.Location), Size.Round(rect.Size)); }
        /// <summary>
        /// Truncate (round down) all values in the Rectangle so they are integer.
        /// </summary>
		public static Rectangle Truncate(RectangleF rect) { return new Rectangle(Point.Truncate(rect.Location), Size.Truncate(rect.Size)); }

		/// <summary>
		/// Returns a rectangle with new dimensions after inflating the old rectangle by x and y and re-centering the rectangle.
		/// </summary>
		/// <param name="rect">Starting rectangle.</param>
		/// <param name="x">Amount to inflate horizontally.</param>
		/// <param name="y">Amount to inflate vertically.</param>
		/// <seealso cref="Inflate(int,int)"/>
		public static Rectangle Inflate(Rectangle rect, int x, int y) { rect.Inflate(x, y); return rect; }

        /// <summary>
        /// Return the intersection of a and b rectangles.
        /// </summary>
        public static Rectangle Intersect(Rectangle a, Rectangle b) { a.Intersect(b); return a; }

        /// <summary>
        /// Find the rectangle that is the union of the passed rectangles.
        /// </summary>
        public static Rectangle Union(Rectangle a, Rectangle b)
		{
			// MaxExtent must see the original a.X, so the new left edge is stored only after the
			// width is computed; swapping these lines would feed it the new x. Zero-size
			// rectangles are not skipped, so their positions still widen the result.
			int x = Math.Min(a.X, b.X);
			a.Width = MathUtil.MaxExtent(a.X, a.Width, b.X, b.Width, x);
			a._loc.X = x;
            // The vertical axis follows the same order: height first, then the top edge.
            x = Math.Min(a.Y, b.Y);
            a.Height = MathUtil.MaxExtent(a.Y, a.Height, b.Y, b.Height, x);
            a._loc.Y = x;
            return a;
		}

		/// <summary>
		/// Test two rectangles for equality.
		/// </summary>
		public static bool operator ==(Rectangle a, Rectangle b) => a._loc == b._loc && a._size == b._size;

		/// <summary>
		/// Test two rectangles for inequality.
		/// </summary>
		public static bool operator !=(Rectangle a, Rectangle b) => !(a == b);

        /// <summary>
        /// Convert a Rectangle into a RectangleF.
        /// </summary>
        /// <param name="rect">Rectangle to convert.</param>
        /// <returns>The converted rectangle.</returns>
        public static implicit operator RectangleF(Rectangle rect) => new RectangleF(rect._loc, rect._size);

		/// <summary>
		/// Scale dimensions by independent X,Y scale factors.
		/// </summary>
		public void Scale(double sx, double sy)
		{
			// Location and size are each rounded on their own, so the right edge is not the
			// rounded scaled right edge and can shift by a unit.
			_loc.Scale(sx, sy);
			_size.Scale(sx, sy);
		}

		/// <summary>
		/// Linearly interpolate between all values of two rectangles in the target range [0,1].
		/// </summary>
		public static Rectangle Tween(Rectangle first, Rectangle last, double t) => new (Point.Tween(first.Location, last.Location, t), Size.Tween(first.Size, last.Size, t));


		/// <summary>
		/// Adjust a rectangle by subtracting amounts from the X and Y properties of a point.
		/// </summary>
		/// <param name="r">Rectangle to subtract from.</param>
		/// <param name="p">Amount to subtract.</param>
		public static Rectangle operator -(Rectangle r, Point p) { r.X -= p.X; r.Y -= p.Y; return r; }
		/// <summary>
		/// Adjust a rectangle by adding amounts from the X and Y properties of a point.
		/// </summary>
		/// <param name="r">Rectangle to modify.</param>
		/// <param name="p">Amount to add.</param>
		public static Rectangle operator +(Rectangle r, Point p) { r.X += p.X; r.Y += p.Y; return r; }
		/// <summary>
		/// Adjust a rectangle by adding amounts from the Width and Height properties of a size.
		/// </summary>
		/// <param name="r">Rectangle to modify.</param>
		/// <param name="s">Amounts to add.</param>
		public static Rectangle operator +(Rectangle r, Size s) { r.Width += s.Width; r.Height += s.Height; return r; }

		/// <summary>
		/// Scale amounts (position and size) in both dimensions by a factor. Round to nearest integer value.
		/// </summary>
		/// <param name="r">Starting rectangle.</param>
		/// <param name="scale">Scale factor. Greater than 1 will result in expansion. Less than 1 will result in contraction.</param>
		public static Rectangle operator *(Rectangle r, double scale)
		{
			// Each of the four values is rounded on its own with Math.Round's halves-to-even rule.
			// Example: (3,3,1,1) * 0.5 gives X = round(1.5) = 2 and Width = round(0.5) = 0, so a
			// one-unit rectangle can vanish.
			r.X = (int) Math.Round(r.X * scale);
			r.Y = (int) Math.Round(r.Y * scale);
			r.Width = (int) Math.Round(r.Width * scale);
			r.Height = (int) Math.Round(r.Height * scale);
			return r;
		}

		/// <summary>
		/// Scale amounts (position and size) in both dimensions by a factor. Round to nearest integer value.
		/// </summary>
		/// <param name="r">Starting rectangle.</param>
		/// <param name="scale">Scale factor. Greater than 1 will result in contraction. Less than 1 will result in expansion.</param>
		public static Rectangle operator /(Rectangle r, double scale)
		{
			// The same per-value rounding applies here. Example: (5,5,10,10) / 2 gives (2,2,5,5),
			// since 2.5 rounds to 2.
			r.X = (int) Math.Round(r.X / scale);
			r.Y = (int) Math.Round(r.Y / scale);
			r.Width = (int) Math.Round(r.Width / scale);
			r.Height = (int) Math.Round(r.Height / scale);
			return r;
		}

		/// <summary>
		/// Scale and place the "contained" Rectangle so it fits in the "container" Rectangle.
		/// <br/>fit can be (default) Scale to fit both horizonal and vertical.
		/// <br/>Can also be zero or more of: Width | Height | NoEnlargement
		/// </summary>
		public static Rectangle FitIn(Rectangle container, Rectangle contained, FitType fit) => (Rectangle) RectangleF.FitIn(container, contained, fit);

		/// <summary>
		/// Return the value of the top left corner (first four values of the rect array) as a Point.
		/// </summary>
		public Point TopLeft => new Point(X,Y);

		/// <summary>
		/// Return the value of the top right corner of this rect.
		/// </summary>
		public Point TopRight => new Point(X+Width, Y);

		/// <summary>
		/// Return the value of the bottom left corner of this rect.
		/// </summary>
		public Point BottomLeft => new Point(X, Y + Height);

		/// <summary>
		/// Return the value of the bottom right corner of this rect.
		/// </summary>
		public Point BottomRight => new Point(X + Width, Y + Height);

		/// <summary>
		/// Return an array of corner points, in order of traversal as if drawing the rect="TopLeft,TopRight,BottomLeft,BottomRight".
		/// </summary>
		public Point[] Corners => new Point[] { TopLeft, TopRight, BottomLeft, BottomRight };

		/// <summary>
		/// Return a Rectangle that boundings the values in points.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if points.Length == 0.</exception>
		public static Rectangle FromPoints(Point[] points)
		{
			// An empty array has no point to seed the bounds, so it is rejected. A null array
			// fails on Length with NullReferenceException.
			if (points.Length == 0)
			{
				throw new ArgumentOutOfRangeException(StringTable.ResolveString(-42350015), StringTable.ResolveString(-42349988));
			}
			// This is only a placeholder that the first point replaces, so the origin is never
			// pulled into the bounds unless it is one of the points.
			Rectangle rect = default;
			for (int pointCounter = 0; pointCounter < points.Length; pointCounter++)
			{
				// Each point becomes a zero-size rectangle so that Union can grow the bounds from
				// it.
				Rectangle point = new Rectangle(points[pointCounter], default(Size));
				if (pointCounter == 0)
				{
					rect = point;
				}
				else
				{
					rect = Rectangle.Union(point, rect);
				}
			}
			// A single point gives a zero-size rectangle at that point.
			return rect;
		}
	}
}
