using System;
using System.Runtime;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue8
{
	/// <summary>
	/// Stores a set of four floating point numbers that represent the location of left/top and right/bottom of a rectangle.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public struct RectangleF
	{
		/// <summary>
		/// Hidden from the debugger; the X, Y, Width, Height, Location and Size properties show the
		/// same data.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private PointF _loc;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private SizeF _size;

#pragma warning disable CA1045 // Do not pass types by reference (except "in" for perf gain)
		/// <summary>
		/// The by-value overload forwards its copy by reference; the CA1045 suppression covers that
		/// ref parameter.
		/// </summary>
		internal RectangleF(RectangleD rect) : this(ref rect) {}
		/// <summary>
		/// The new rectangle copies the four values and keeps no link to the source.
		/// </summary>
		internal RectangleF([In] ref RectangleD rect) { _loc = new PointF(rect.X, rect.Y); _size = new SizeF(rect.Width, rect.Height); }
#pragma warning restore CA1045 // Do not pass types by reference
		/// <summary>
		/// Create a new RectangleF from { x, y } and { width, height }
		/// </summary>
		/// <param name="x">Left edge of the rect.</param>
		/// <param name="y">Top edge of the rect.</param>
		/// <param name="width">Width of the rect.</param>
		/// <param name="height">Height of the rect.</param>
		public RectangleF(double x, double y, double width, double height) { _loc = new PointF(x, y); _size = new SizeF(width, height); }

		/// <summary>
		/// Create a RectangleF from { x, y } and a <see cref="SizeF"/>.
		/// </summary>
		/// <param name="location">The position of the rectangle's top-left corner.</param>
		/// <param name="sz">Sizes of the rectangle.</param>
		public RectangleF(PointF location, SizeF sz) { _loc = location; _size = sz; }

		/// <summary>
		/// Represents a RectangleF with values X=0,Y=0,Width=0, and Height=0
		/// </summary>
		public static RectangleF Empty => new RectangleF();

		/// <summary>
		/// Create a new RectangleF from left, top, right, and bottom coordinates. The resulting RectangleF does not include edges (i.e. pixels or points along the right or bottom).
		/// </summary>
		/// <param name="left">Left edge of the rect.</param>
		/// <param name="top">Top edge of the rect.</param>
		/// <param name="right">Right edge of the rect.</param>
		/// <param name="bottom">Bottom edge of the rect.</param>
		/// <returns>Returns a new <see cref="RectangleF"/> from LTRB.</returns>
		public static RectangleF FromLTRB(double left, double top, double right, double bottom) { return new RectangleF(left, top, right - left, bottom - top); }

		/// <summary>
		/// Gets or sets the X coordinate of the left edge of this RectangleF.
		/// </summary>
		public double X { get => _loc.X; set => _loc.X = value; }
		/// <summary>
		/// Gets or sets the Y coordinate of the top edge of this RectangleF.
		/// </summary>
		public double Y { get => _loc.Y; set => _loc.Y = value; }
		/// <summary>
		/// Gets or sets the width of this RectangleF.
		/// </summary>
		public double Width { get => _size.Width; set => _size.Width = value; }
		/// <summary>
		/// Gets or sets the height of this RectangleF.
		/// </summary>
		public double Height { get => _size.Height; set => _size.Height = value; }

		/// <summary>
		/// Gets the upper-left coordinates of this RectangleF as a PointF.
		/// </summary>
		public PointF Location => _loc;

		/// <summary>
		/// Gets the width and height of this RectangleF in a SizeF object.
		/// </summary>
		public SizeF Size => _size;

		/// <summary>
		/// Gets the x-coordinate of the left edge of this RectangleF.
		/// </summary>
		public double Left => _loc.X;
        /// <summary>
        /// Gets the y-coordinate of the top edge of this RectangleF.
        /// </summary>
        public double Top => _loc.Y;
        /// <summary>
        /// Gets the x-coordinate of the right edge of this RectangleF.
        /// </summary>
        public double Right => _loc.X + _size.Width;
        /// <summary>
        /// Gets the y-coordinate of the bottom edge of this RectangleF.
        /// </summary>
        public double Bottom => _loc.Y + _size.Height;

        /// <summary>
        /// Test that this RectangleF is empty.
        /// </summary>
        public bool IsEmpty => _size.Width <= 0.0 || _size.Height <= 0.0; 

		// Inside = top <= y < bottom and left <= x < right

        public override bool Equals(object? obj) => obj is RectangleF && this == (RectangleF) obj;

        /// <summary>
        /// This compares edges, not sizes, and the test is strictly less than epsilon. An epsilon
        /// of zero or less never matches, even for identical rectangles, and any NaN edge never
        /// matches.
        /// </summary>
        public bool Equals(RectangleF rc, double epsilon) => Math.Abs(Left - rc.Left) < epsilon && Math.Abs(Right - rc.Right) < epsilon && Math.Abs(Top - rc.Top) < epsilon && Math.Abs(Bottom - rc.Bottom) < epsilon;

        /// <summary>
        /// unchecked lets the multiply wrap instead of throwing when the build turns on overflow
        /// checking.
        /// </summary>
        public override int GetHashCode() => unchecked((this._loc.GetHashCode() + 667) * 23 + this._size.GetHashCode());

        /// <summary>
        /// Interpolated doubles are formatted with the current culture, so the decimal separator
        /// varies. The text is for display, not for parsing.
        /// </summary>
        public override string ToString() => $"{StringTable.ResolveString(-42188422)}{X}{StringTable.ResolveString(-42188429)}{Y}{StringTable.ResolveString(-42349978)}{Width}{StringTable.ResolveString(-42349967)}{Height}";

		internal RectangleD ToRectV() => new RectangleD(_loc.X, _loc.Y, _size.Width, _size.Height);

		/// <summary>
		/// Tests whether this <see cref="RectangleF"/> contains the specified point.
		/// </summary>
		/// <param name="x">X coordinate of the test point. Test point must be within the rectangle or on its left edge to return true.</param>
		/// <param name="y">Y coordinate of the test point. Test point must be within the rectangle or on its top edge to return true.</param>
		/// <returns>Return true if the specified point is contained within this rectangle.</returns>
		public bool Contains(double x, double y) { return x >= Left && x < Right && y >= Top && y < Bottom; }

		/// <summary>
		/// Tests whether this <see cref="RectangleF"/> contains the specified point.
		/// </summary>
		/// <param name="pt">The <see cref="PointF"/> to test. Test point must be within the rectangle or on its left edge to return true.</param>
		/// <returns>Returns true if the specified point is contained within this rectangle.</returns>
		public bool Contains(PointF pt) { return Contains(pt.X, pt.Y); }

		/// <summary>
		/// Tests whether this <see cref="RectangleF"/> contains the specified rectangle.
		/// </summary>
		/// <param name="rect">The test rect. Test rect must be entirely contained within the rectangle or entirely on its left edge to return true.</param>
		/// <returns>Returns true if this rectangle contains the test rect.</returns>
		public bool Contains(RectangleF rect) { return rect.Left >= Left && rect.Right <= Right && rect.Top >= Top && rect.Bottom <= Bottom; }

		/// <summary>
		/// Tests whether this <see cref="RectangleF"/> intersects the specified rectangle.
		/// </summary>
		/// <param name="rect">The test rectangle, the rectangle to check for intersection with these dimensions.</param>
		/// <returns>Returns true if the test rectangle intersects this rectangle in any way.</returns>
		public bool IntersectsWith(RectangleF rect) { return Left < rect.Right && rect.Left < Right && Top < rect.Bottom && rect.Top < Bottom; }

		/// <summary>
		/// Offset this rectangle both horizontally and vertically. Positive values move the rectangle right/down. Negative values move the rectangle left/up.
		/// </summary>
		/// <param name="dx">Amount to move horizontally.</param>
		/// <param name="dy">Amount to move vertically.</param>
		public void Offset(double dx, double dy) { _loc.X += dx; _loc.Y += dy; }

		/// <summary>
		/// Offset this rectangle both horizontally and vertically. Positive values move the rectangle right/down. Negative values move the rectangle left/up.
		/// </summary>
		/// <param name="pt">PointF containing the X and Y movement amounts.</param>
		public void Offset(PointF pt) { _loc.X += pt.X; _loc.Y += pt.Y; }

		/// <summary>
		/// Inflate this rectangle horizontally and vertically. Center the original rectangle. Use Height to expand vertically. Use Width to expand horizontally.
		/// </summary>
		/// <param name="width">Number of pixels to expand the rect on both the left and right sides. Negative values contract the rectangle.</param>
		/// <param name="height">Number of pixels to expand the rect on both the top and bottom. Negative values contract the rectangle.</param>
		public void Inflate(double width, double height)
		{
			// Example: (0,0,10,4).Inflate(1.5,0.5) becomes (-1.5,-0.5,13,5). Negative amounts
			// larger than half the size leave a negative Width or Height.
			_loc.X -= width;
			_loc.Y -= height;
			Width += 2.0 * width;
			Height += 2.0 * height;
		}

		/// <summary>
		/// Expand the rectangle horizontally and vertically by the size passed. The new rectangle is expanded Width/2 left/right and Height/2 up/down. The original rectangle is centered.
		/// </summary>
		/// <param name="sz">The amount to expand.</param>
		public void Inflate(SizeF sz) { Inflate(sz.Width, sz.Height); }

		/// <summary>
		/// Modify this rectangle so it becomes the intersection of itself and another RectangleF.
		/// </summary>
		/// <param name="rect">Intersect the values in this Rectangle with both the values of the rect and this Rectangle. If the two rectangles do not intersect, all dimensions will be set to 0 (empty rect). If one of the two rectangles is empty, then the result will be an empty rect as well.</param>
		public void Intersect(RectangleF rect)
		{
			double x = 0.0, width = 0.0;
			// Any rectangle that IsEmpty reports as empty gives an empty result here. A NaN
			// dimension also fails this guard, since every comparison with NaN is false, even
			// though IsEmpty does not report such a rectangle as empty.
			if (Width > 0.0 && Height > 0.0 && rect.Width > 0.0 && rect.Height > 0.0) {
				x = Math.Max(X, rect.X);
				// The overlap is measured from the larger left edge x. A result of zero or less
				// means no horizontal overlap.
				width = MathUtil.MinExtent(X, Width, rect.X, rect.Width, x);
			}
			if (width > 0.0)
			{
				_loc.X = x;
				_size.Width = width;
                x = Math.Max(Y, rect.Y);
                width = MathUtil.MinExtent(Y, Height, rect.Y, rect.Height, x);
            }
			// Here width holds the vertical overlap, or still the zero left by a failed horizontal
			// test.
			if (width > 0.0)
			{
				_loc.Y = x;
				_size.Height = width;
            }
			else
			{
				// The all-zero result equals Empty and is also reported by IsEmpty.
				_loc.X = 0; _loc.Y = 0;
				_size.Width = 0; _size.Height = 0;
			}
		}

		/// <summary>
		/// Returns a rectangle with new dimensions after inflating the old rectangle by x and y and re-centering the rectangle.
		/// </summary>
		/// <param name="rect">Starting rectangle.</param>
		/// <param name="x">Amount to inflate horizontally.</param>
		/// <param name="y">Amount to inflate vertically.</param>
		/// <seealso cref="Inflate(double,double)"/>
		public static RectangleF Inflate(RectangleF rect, double x, double y) { rect.Inflate(x, y); return rect; }

        /// <summary>
        /// Return the intersection of both rectangles.
        /// </summary>
        public static RectangleF Intersect(RectangleF a, RectangleF b) { a.Intersect(b); return a; }

        /// <summary>
        /// Find the rectangle that is the union of the passed rectangles.
        /// </summary>
        public static RectangleF Union(RectangleF a, RectangleF b)
		{
			// MaxExtent must see the original a.X and a.Y, so each new edge is stored only after
			// its extent is computed. Zero-size rectangles are not skipped.
			double x = Math.Min(a.X, b.X);
			a.Width = MathUtil.MaxExtent(a.X, a.Width, b.X, b.Width, x);
			a._loc.X = x;
            x = Math.Min(a.Y, b.Y);
            a.Height = MathUtil.MaxExtent(a.Y, a.Height, b.Y, b.Height, x);
            a._loc.Y = x;
            return a;
        }

		/// <summary>
		/// Test two rectangles for equality.
		/// </summary>
		public static bool operator ==(RectangleF a, RectangleF b) => a._loc == b._loc && a._size == b._size;

		/// <summary>
		/// Test two rectangles for inequality.
		/// </summary>
		public static bool operator !=(RectangleF a, RectangleF b) => !(a == b);

        /// <summary>
        /// Convert a RectangleF into a Rectangle by rounding to int.
        /// </summary>
        /// <param name="rect">RectangleF to convert.</param>
        public static explicit operator Rectangle(RectangleF rect) => new Rectangle((Point) rect._loc, (Size) rect._size);

		internal XRect2 ToXRect()
		{
			XRect2 xrect = new XRect2();
			xrect.SetBounds(Location.X, Location.Y, Size.Width, Size.Height);
			return xrect;
		}

		/// <summary>
		/// Scale dimensions by independent X,Y scale factors.
		/// </summary>
		public void Scale(double sx, double sy)
		{
			_loc.Scale(sx, sy);
			_size.Scale(sx, sy);
		}

		/// <summary>
		/// Linearly interpolate between all values of two rectangles in the target range [0,1].
		/// </summary>
		public static RectangleF Tween(RectangleF first, RectangleF last, double t) => new RectangleF(PointF.Tween(first.Location, last.Location, t), SizeF.Tween(first.Size, last.Size, t));

		/// <summary>
		/// Adjust a rectangle by subtracting amounts from the X and Y properties of a point.
		/// </summary>
		/// <param name="r">Rectangle to subtract from.</param>
		/// <param name="p">Amount to subtract.</param>
		public static RectangleF operator -(RectangleF r, PointF p) { r.X -= p.X; r.Y -= p.Y; return r; }
		/// <summary>
		/// Adjust a rectangle by adding amounts from the X and Y properties of a point.
		/// </summary>
		/// <param name="r">Rectangle to modify.</param>
		/// <param name="p">Amount to add.</param>
		public static RectangleF operator +(RectangleF r, PointF p) { r.X += p.X; r.Y += p.Y; return r; }
		/// <summary>
		/// Adjust a rectangle by adding amounts from the Width and Height properties of a size.
		/// </summary>
		/// <param name="r">Rectangle to modify.</param>
		/// <param name="s">Amounts to add.</param>
		public static RectangleF operator +(RectangleF r, SizeF s) { r.Width += s.Width; r.Height += s.Height; return r; }

		/// <summary>
		/// Scale amounts (position and size) in both dimensions by a factor. 
		/// </summary>
		/// <param name="r">Starting rectangle.</param>
		/// <param name="scale">Scale factor. Greater than 1 will result in expansion. Less than 1 will result in contraction.</param>
		public static RectangleF operator *(RectangleF r, double scale)
		{
			// There is no rounding here, unlike Rectangle. A negative scale flips every sign:
			// (2,3,4,5) * -1 gives (-2,-3,-4,-5), which IsEmpty reports as empty.
			r.X *= scale;
			r.Y *= scale;
			r.Width *= scale;
			r.Height *= scale;
			return r;
		}

		/// <summary>
		/// Scale amounts (position and size) in both dimensions by a factor.
		/// </summary>
		/// <param name="r">Starting rectangle.</param>
		/// <param name="scale">Scale factor. Greater than 1 will result in contraction. Less than 1 will result in expansion.</param>
		public static RectangleF operator /(RectangleF r, double scale)
		{
			// Division by zero does not throw for double: nonzero values become infinities and
			// zero values become NaN.
			r.X /= scale;
			r.Y /= scale;
			r.Width /= scale;
			r.Height /= scale;
			return r;
		}

		/// <summary>
		/// Scale and place the "contained" RectangleF so it fits in the "container" RectangleF.
		/// <br/>fit can be (default) Scale to fit both horizonal and vertical.
		/// <br/>Can also be zero or more of: Width | Height | NoEnlargement
		/// </summary>
		public static RectangleF FitIn(RectangleF container, RectangleF contained, FitType fit)
		{
			// A zero contained dimension gives a ratio of 0 instead of a division by zero; if that
			// ratio is picked, the contained rectangle collapses to zero size. Example: a 200x100
			// container and a 50x50 contained rectangle give x = 4 and y = 2.
			double x = contained.Width == 0 ? 0 : container.Width / contained.Width;
			double y = contained.Height == 0 ? 0 : container.Height / contained.Height;
			if ((fit & FitType.NoEnlargement) == FitType.NoEnlargement)
			{
				// The upper bound stops any growth. The lower bound only affects negative ratios,
				// which come from negative sizes. With the example above, both ratios become 1.
				x = Math.Max(Math.Min(x, 1), -1);
				y = Math.Max(Math.Min(y, 1), -1);
			}

			// With neither Width nor Height set, s stays 1 and the contained rectangle is only
			// centered.
			double s = 1;
			// With both flags, the smaller ratio is taken so both sides fit, and one factor for
			// both sides keeps the aspect ratio. With the example above, s = 2, giving 100x100.
			// With only one flag, the other side may exceed the container.
			if ((fit & FitType.Width) == FitType.Width && (fit & FitType.Height) == FitType.Height) s = Math.Min(x, y);
			else if ((fit & FitType.Width) == FitType.Width) s = x;
			else if ((fit & FitType.Height) == FitType.Height) s = y;
			// Only the size is scaled. Center then places the rectangle by its center, so the
			// contained X and Y do not affect the result.
			contained.Width *= s;
			contained.Height *= s;
			return Center(container, contained);
		}
		/// <summary>
		/// This moves contained so its center matches the container's, leaving its size unchanged.
		/// Example: container (0,0,200,100) and contained (10,10,100,100) have centers (100,50) and
		/// (60,60), so the result is (50,0,100,100).
		/// </summary>
		internal static RectangleF Center(RectangleF container, RectangleF contained)
		{
			double cx = .5, cy = .5; // center => .5 x-scale = x + .5 width and .5 y-scale = y + .5 height
			PointF containedCenter = new PointF(contained.X + contained.Width * cx, contained.Y + contained.Height * cy);
			PointF delta = new PointF(container.X + container.Width * cx, container.Y + container.Height * cy) - containedCenter;
			// This operator shifts X and Y only.
			return contained + delta; // move 'contained' by delta to center
		}

		/// <summary>
		/// Return the value of the top left corner (first four values of the rect array) as a PointF.
		/// </summary>
		public PointF TopLeft => new PointF(X,Y);

		/// <summary>
		/// Return the value of the top right corner of this rect.
		/// </summary>
		public PointF TopRight => new PointF(X+Width, Y);

		/// <summary>
		/// Return the value of the bottom left corner of this rect.
		/// </summary>
		public PointF BottomLeft => new PointF(X, Y + Height);

		/// <summary>
		/// Return the value of the bottom right corner of this rect.
		/// </summary>
		public PointF BottomRight => new PointF(X + Width, Y + Height);

		/// <summary>
		/// Return an array of corner points, in order of traversal as if drawing the rect="TopLeft,TopRight,BottomLeft,BottomRight".
		/// </summary>
		public PointF[] Corners => new PointF[] { TopLeft, TopRight, BottomLeft, BottomRight };

		/// <summary>
		/// Return a RectangleF that boundings the values in points.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if points.Length == 0.</exception>
		public static RectangleF FromPoints(PointF[] points)
		{
			// An empty array has no point to seed the bounds, so it is rejected. A null array
			// fails on Length with NullReferenceException.
			if (points.Length == 0)
			{
				throw new ArgumentOutOfRangeException(StringTable.ResolveString(-42349941), StringTable.ResolveString(-42349988));
			}
			// This is only a placeholder that the first point replaces, so the origin is never
			// pulled into the bounds unless it is one of the points.
			RectangleF rect = new RectangleF();
			for (int pointCounter = 0; pointCounter < points.Length; pointCounter++)
			{
				// Each point becomes a zero-size rectangle so that Union can grow the bounds from
				// it.
				RectangleF point = new RectangleF(points[pointCounter], default(SizeF));
				if (pointCounter == 0)
				{
					rect = point;
				}
				else
				{
					rect = RectangleF.Union(point, rect);
				}
			}
			// A single point gives a zero-size rectangle at that point, which IsEmpty reports as
			// empty.
			return rect;
		}
	}
}
