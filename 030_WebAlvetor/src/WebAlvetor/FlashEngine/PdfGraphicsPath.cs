namespace WebAlvetor.FlashEngine {
	using System.Drawing;

	/// <summary>
	/// Records path operators into a content stream and tracks a bounding rectangle in parallel, so
	/// callers get bounds without reading the stream back.
	/// </summary>
	internal sealed class PdfGraphicsPath {
		/// <summary>
		/// Maintain the "current point" even through PDF doesn't need this information, because
		/// for the Graphics APIs we would otherwise have to call GetLastPoint when ClosePath is
		/// called to make sure the character bounds are updated correctly. GetLastPoint is
		/// likely to be expensive and so it is faster to keep track of the last point using our
		/// own variables instead.
		/// </summary>
		private double _x;
		private double _y;
		/// <summary>
		/// Null until the first point that updates bounds; Move alone never sets it, so a path made
		/// only of moves reports null bounds.
		/// </summary>
		private RectD _bounds;
		private PdfContentStream _content;

		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfGraphicsPath(PdfGraphicsCache cache) {
			_content = new PdfContentStream(cache);
		}

		/// <summary>
		/// Gets the content stream for this graphics path.
		/// </summary>
		public PdfContentStream ContentStream {
			get { return _content; }
		}

		/// <summary>
		/// Gets the bounding rectangle of the graphic path.
		/// </summary>
		public RectD Bounds {
			get { return _bounds; }
		}

		/// <summary>
		/// Clears the graphics path.
		/// </summary>
		public void Clear() {
			// Resets the current point to the origin, so a line added straight after Clear without
			// a Move measures its bounds from (0, 0).
			_x = 0;
			_y = 0;
			_bounds = null;
			_content.Clear();
		}

		/// <summary>
		/// Updates the bounding rectangle after the last point has been added.
		/// </summary>
		private void UnionBounds() {
			// The first point starts a zero-size rectangle at that point rather than growing from
			// the origin.
			if (_bounds == null) {
				_bounds = new RectD(_x, _y, 0, 0);
				return;
			}
			_bounds.Union(_x, _y);
		}

		/// <summary>
		/// Updates the bounding rectangle after a simple shape has been added.
		/// </summary>
		private void UnionBounds(RectD rect) {
			// A null rectangle leaves the bounds unchanged.
			if (rect == null) {
				return;
			}
			if (_bounds == null) {
				_bounds = new RectD(rect);
				return;
			}
			_bounds.Union(rect);
		}

		/// <summary>
		/// Updates the bounding rectangle after a complicated shape has been added.
		/// Use this version when the x coordinate, y coordinate, width and height
		/// have been calculated independently.
		/// </summary>
		private void UnionBounds(double x, double y, double width, double height) {
			if (_bounds == null) {
				_bounds = new RectD(x, y, width, height);
				return;
			}
			_bounds.Union(x, y, width, height);
		}

		/// <summary>
		/// Closes the current subpath by appending a straight line segment from the
		/// current point to the starting point of the subpath.
		/// </summary>
		public void ClosePath() {
			// The closing segment ends at the subpath start, which is already inside the bounds;
			// only the current point needs including.
			UnionBounds();
			_content.ClosePath();
		}

		/// <summary>
		/// Starts a new subpath at the specified point.
		/// </summary>
		public void Move(Point point) {
			Move((double)point.X, (double)point.Y);
		}

		/// <summary>
		/// Starts a new subpath at the specified point.
		/// </summary>
		public void Move(PointF point) {
			Move((double)point.X, (double)point.Y);
		}

		/// <summary>
		/// Starts a new subpath at the specified point.
		/// </summary>
		public void Move(double x, double y) {
			// Move changes the current point but not the bounds, so a lone move that is never
			// drawn does not enlarge the rectangle.
			_content.Move(x, y);
			_x = x;
			_y = y;
		}

		/// <summary>
		/// Appends a line from the last point to the specified point.
		/// </summary>
		public void AddLine(Point point) {
			AddLine((double)point.X, (double)point.Y);
		}

		/// <summary>
		/// Appends a line from the last point to the specified point.
		/// </summary>
		public void AddLine(PointF point) {
			AddLine((double)point.X, (double)point.Y);
		}

		/// <summary>
		/// Appends a line from the last point to the specified point.
		/// </summary>
		public void AddLine(double x, double y) {
			_content.AddLine(x, y);
			double x1, y1, x2, y2;
			// Bounds cover only the segment from the previous point to the new one, so _x and _y
			// must be updated after this call, not before.
			RectD.GetLineBounds(_x, _y, x, y, out x1, out y1, out x2, out y2);
			UnionBounds(x1, y1, x2, y2);
			_x = x;
			_y = y;
		}

		/// <summary>
		/// Appends a Bezier curve from the last point to the specified point.
		/// </summary>
		public void AddBezier(Point controlPoint0, Point controlPoint1, Point endPoint) {
			AddBezier((double)controlPoint0.X, (double)controlPoint0.Y,
				(double)controlPoint1.X, (double)controlPoint1.Y,
				(double)endPoint.X, (double)endPoint.Y);
		}

		/// <summary>
		/// Appends a Bezier curve from the last point to the specified point.
		/// </summary>
		public void AddBezier(PointF controlPoint0, PointF controlPoint1, PointF endPoint) {
			AddBezier((double)controlPoint0.X, (double)controlPoint0.Y,
				(double)controlPoint1.X, (double)controlPoint1.Y,
				(double)endPoint.X, (double)endPoint.Y);
		}

		/// <summary>
		/// Appends a Bezier curve from the last point to the specified point.
		/// </summary>
		public void AddBezier(double controlX0, double controlY0, double controlX1, double controlY1,
			double endX, double endY) {
			_content.AddBezier(controlX0, controlY0, controlX1, controlY1, endX, endY);

			// work out bounds

			double x, width;
			// X and y extents are computed separately from the start point, both control points
			// and the end point, then joined into one rectangle.
			RectD.GetBezierBounds(_x, controlX0, controlX1, endX, out x, out width);

			double y, height;
			RectD.GetBezierBounds(_y, controlY0, controlY1, endY, out y, out height);
			UnionBounds(x, y, width, height);

			// The end point becomes the current point for the next segment.
			_x = endX;
			_y = endY;
		}

		/// <summary>
		/// Appends a rectangle.
		/// </summary>
		public void AddRectangle(RectD rect) {
			_content.AddRectangle(rect);
			UnionBounds(rect);
			// The rectangle closes its subpath, so the current point is left at (X, Y); e.g. a
			// rectangle at (10, 20) sized 5 by 8 leaves it at (10, 20).
			_x = rect.X;
			_y = rect.Y;
		}
	}
}
