using System;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue8 {
	/// <summary>
	///		Encapsulates a GDI+ path.
	/// </summary>
	///	<remarks>
	///	<para>
	///	A GraphicsPath represents a series of lines and curves closely related to the concept of paths in PostScript. 
	///	Paths let you draw complex shapes. You begin by defining a recursive data structure that contains a series of 
	///	lines and curves. You then draw the entire shape by calling a single DrawPath method on a Graphics object, 
	///	(which accepts a Path object as a parameter). 
	///	</para>
	///	<para>
	///	A path can be open or closed. If the figure is open the path defines the starting and ending points, otherwise
	///	the path defines a closed figure where the start and end points coincide.
	///	</para>
	///	<para>
	///	You begin a path with STARTFIGURE and close a path with CLOSEFIGURE. If the last point in the series is not equal
	///	to the first point, GDI+ automatically connects these two points with a line to close the figure when 
	///	filling a path, even if the figure was not explicitly closed with CLOSEFIGURE. This feature provides the same
	///	behavior as Microsoft® Windows® 95/98 GDI paths and PostScript® language paths. 
	///	</para>
	///	<para>
	///	A marker is a defining point between paths. For example, instead of connecting one path to the next, you may 
	///	want to add some blank space between the two paths. By calling SETMARKER between the paths, one path will stop 
	///	and the other will start fresh when the Graphics.DrawPath method of the Graphics class is called. This way, 
	///	if you need to perform a special function on a section of the path, you can demarcate that section by setting 
	///	a marker at each of its boundary points. Similarly, a figure includes all successive curves in a path until a 
	///	second marker or the end of the path is encountered (in other words, a figure can span multiple markers).   
	///	</para>
	///	</remarks>
	public sealed class GraphicsPath : IDisposable {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GeometryPath _path = new GeometryPath ();

		/// <summary>
		///		Create a new GraphicsPath object.
		/// </summary>
		public GraphicsPath () { }

		/// <summary>
		///		Create a copy of an existing GraphicsPath.
		/// </summary>
		private GraphicsPath (GraphicsPath v) {
			// The copy constructor copies v's geometry into this instance's own path, so Clone
			// returns a path with its own storage.
			_path.CopyFrom (ref v._path);
		}

		/// <summary>
		///		Create an empty GraphicsPath object with the specified fill mode.
		/// </summary>
		public GraphicsPath (FillMode fillMode) {
			// FillMode values are cast directly to FillRule2, so the two enums must keep the same
			// numeric values; FillMode get and set rely on the same cast.
			_path.Initialize ((FillRule2) fillMode);
		}
		
		/// <summary>
		///		Create a new GraphicsPath with an array of points and an array of path types to describe a shape.
		/// </summary>
		/// <param name="pts">A PointF array that contains the coordinates of the points that make up the path. </param>
		/// <param name="types">An array that specifies whether the specified point is the first point in a figure, 
		///		a part of a figure, or the last point in a figure.</param>
		public GraphicsPath (PointF [] pts, byte [] types)
        {
            // Paths built without a fill mode use the alternate rule.
            _path.InitializeFromVerbs<PointF>(ListAdapterFactory.CreateList (pts), types, FillRule2.Alternate);
		}

		/// <summary>
		///		Create a new GraphicsPath with an array of points and an array of path types to describe a shape.
		/// </summary>
		/// <param name="pts">A PointF array that contains the coordinates of the points that make up the path. </param>
		/// <param name="types">An array that specifies whether the specified point is the first point in a figure, 
		///		a part of a figure, or the last point in a figure.</param>
		/// <param name="fillMode">Member of the FillMode enumeration that specifies how the interior of the path is filled. </param>
		public GraphicsPath (PointF [] pts, byte [] types, FillMode fillMode) {
            _path.InitializeFromVerbs<PointF>(ListAdapterFactory.CreateList(pts), types, (FillRule2)fillMode);
		}
		
		/// <summary>
		///		Create a new GraphicsPath object from a list of points and a list of point types, with a specified fill mode.
		/// </summary>
		/// <param name="pts">A Point array that contains the coordinates of the points that make up the path. </param>
		/// <param name="types">An array that specifies whether the specified point is the first point in a figure, 
		///		a part of a figure, or the last point in a figure.</param>
		public GraphicsPath (Point [] pts, byte [] types) {
            _path.InitializeFromVerbs<Point>(ListAdapterFactory.CreateList(pts), types, FillRule2.Alternate);
		}
		
		/// <summary>
		///		Create a new GraphicsPath object from a list of points and a list of point types, with a specified fill mode.
		/// </summary>
		/// <param name="pts">A Point array that contains the coordinates of the points that make up the path. </param>
		/// <param name="types">An array that specifies whether the specified point is the first point in a figure, 
		///		a part of a figure, or the last point in a figure.</param>
		/// <param name="fillMode">Member of the FillMode enumeration that specifies how the interior of the path is filled. </param>
		public GraphicsPath (Point [] pts, byte [] types, FillMode fillMode) {
            _path.InitializeFromVerbs<Point>(ListAdapterFactory.CreateList(pts), types, (FillRule2)fillMode);
		}
		
		/// <summary>
		///		Clean up all spare resources.
		/// </summary>
		public void Dispose () {
		}

		/// <summary>
		///		The default FillMode for this path.
		/// </summary>
		public FillMode FillMode {
			get { return (FillMode) _path.Rule; }
			set { _path.Rule = (FillRule2) value; }
		}
	
		/// <summary>
		///		Return the number of elements in the path.
		/// </summary>
		public int PointCount {
			get { return _path.CountPoints (); }
		}
		
		/// <summary>
		///		Return an array of path element types (move, line, bezier, etc).
		/// </summary>
		public byte [] PathTypes {
			get { 
				// An empty path throws instead of returning an empty array; PathData below does
				// not check and returns empty arrays.
				if (_path.CountPoints () <= 0)
					throw new ArgumentException ();
				return _path.ToCompactBytes (); 
			}
		}
		
		/// <summary>
		///		Return an array of path element locations.
		/// </summary>
		public PointF [] PathPoints {
			get { 
				if (_path.CountPoints () <= 0)
					throw new ArgumentException ();

                PointF [] points = new PointF [_path.CountPoints ()];
				for (int i = 0; i < points.Length; i++)
                    points[i].SetV(_path.Points[i]);
				return points;
			}
		}
		
		/// <summary>
		///		Return path types and point locations in one managed request.
		/// </summary>
		public PathData PathData {
			// Types and points are read from the same state in one call, so their lengths match
			// unless the path changes between the two reads.
			get {
				PathData result = new PathData ();
				result.Types = _path.ToCompactBytes ();
				result.Points = new PointF [_path.CountPoints ()];
				for (int i = 0; i < result.Points.Length; i++)
                    result.Points [i].SetV(_path.Points [i]);
				return result;
			}
		}
		
		/// <summary>
		///		Return a copy of this path.
		/// </summary>
		/// <returns></returns>
		public GraphicsPath Clone () {
			return new GraphicsPath (this);
		}

		/// <summary>
		///		Return the point in this path that was last added.
		/// </summary>
		public PointF GetLastPoint () {
			if (_path.CountPoints () <= 0)
				throw new ArgumentException ();
            // The last point is read from index CountPoints() - 1, which is why an empty path
            // throws first.
            return new PointF(_path.Points[_path.CountPoints() - 1]);
		}
		
		/// <summary>
		///		Return a rough (ie. excessively large) bounding rectangle that encloses the shape defined by this path.
		/// </summary>
		/// <remarks>It is very technically difficult to calculate the tightest bounding rectangle after a path has been smoothed.</remarks>
		public RectangleF GetBounds () {
			if (_path.CountPoints () <= 0)
				throw new ArgumentException ();

			return new RectangleF (_path.GetBounds());
		}

		/// <summary>
		///		Return a rough (ie. excessively large) bounding rectangle that encloses the shape defined by this path.
		/// </summary>
		/// <remarks>It is very technically difficult to calculate the tightest bounding rectangle after a path has been smoothed.</remarks>
		public RectangleF GetBounds (Matrix matrix) {
			if (_path.CountPoints () <= 0)
				throw new ArgumentException ();

			return new RectangleF (_path.GetTransformedBounds (ref matrix._data));
		}

		/// <summary>
		/// Bounds are taken from a widened clone, so this path is left untouched; the clone is
		/// transformed by matrix before widening, so a null matrix throws here.
		/// </summary>
		public RectangleF GetBounds (Matrix matrix, Pen pen) {
			GraphicsPath p = Clone ();

			// Widening first makes the bounds include the stroke width, e.g. a horizontal line
			// widened by a 4 unit pen grows the box by about 2 units above and below.
			p.Widen (pen, matrix);
			return p.GetBounds ();
		}

		/// <summary>
		///		Clear the path and reset it to an empty path.
		/// </summary>
		public void Reset () {
			_path.Clear ();
		}

		public void Reverse () {
			_path.Reverse ();
		}

		/// <summary>
		///		Add a marker to the path that will cause <see cref="Graphics.DrawPath"/> to draw subsequent paths seperately.
		/// </summary>
		public void SetMarkers () {
			_path.MarkLastAsBoundary ();
		}

		/// <summary>
		///		Clear all markers from the path.
		/// </summary>
        public void ClearMarkers()
        {	
			_path.ClearBoundaryMarks ();
		}

		/// <summary>
		///		Transform this path with the specified matrix.
		/// </summary>
		/// <param name="matrix">The matrix.</param>
		public void Transform (Matrix matrix) {
            if (matrix == null)
                throw new ArgumentNullException();

			_path.Transform (ref matrix._data);
		}

		/// <summary>
		///		Terminate current figure and start a new figure.
		/// </summary>
		public void CloseAllFigures () {
			_path.Finish ();
		}

		/// <summary>
		///		Close the current figure.
		/// </summary>
		public void CloseFigure () {
			_path.MarkLastSegmentEnd ();
		}

		/// <summary>
		///		Start a new figure, without closing the current figure.
		/// </summary>
		public void StartFigure () {	
			_path.StartNewFigure ();
		}

		/// <summary>
		///		Add a line from pt1 to pt2 to this path.
		/// </summary>
		/// <param name="pt1">The first point of the line.</param>
		/// <param name="pt2">The second point of the line.</param>
		public void AddLine (PointF pt1, PointF pt2)
        {
			// AddMergedLine connects the first point to the current figure, so consecutive calls
			// chain into one figure rather than starting a new one each time.
			_path.AddMergedLine(pt1.ToPointV());
			_path.AddLine (pt2.ToPointV ());
		}

		/// <summary>
		///		Add a line from pt1 to pt2 to this path.
		/// </summary>
		public void AddLine (double x1, double y1, double x2, double y2) {
            _path.AddMergedLine(new Point2D(x1, y1));
			_path.AddLine (new Point2D(x2, y2));
		}

		/// <summary>
		///		Add a bezier with control points pt1-4 to this path. 
		/// </summary>
		public void AddBezier (PointF pt1, PointF pt2, PointF pt3, PointF pt4)
        {
			// The start point is merged into the current figure in the same way as AddLine, then
			// the three remaining points form one cubic segment.
			_path.AddMergedLine(pt1.ToPointV());
			_path.AddCubic (pt2.ToPointV (), pt3.ToPointV (), pt4.ToPointV ());
		}

		/// <summary>
		///		Add a bezier with the specified control points to this path.
		/// </summary>
		public void AddBezier (double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4) {
            _path.AddMergedLine(new Point2D(x1, y1));
            _path.AddCubic(new Point2D(x2, y2), new Point2D(x3, y3), new Point2D(x4, y4));
		}

		/// <summary>
		///		Add a bezier with control points pt1-4 to this path. 
		/// </summary>
		public void AddBezier (Point pt1, Point pt2, Point pt3, Point pt4)
        {
			_path.AddMergedLine(pt1.ToPointV());
			_path.AddCubic (pt2.ToPointV (), pt3.ToPointV (), pt4.ToPointV ());
		}

		/// <summary>
		///		Add a single rectangle to this path.
		/// </summary>
		/// <param name="rect">The rectangle to add.</param>
        public void AddRectangle(RectangleF rect)
        {
            _path.AddRectangle(rect.ToRectV());
		}

		/// <summary>
		///		Add an ellipse to this path, bounded by the given rectangle.
		/// </summary>
		public void AddEllipse (RectangleF rect) {
            _path.AddEllipse(rect.ToRectV());
		}

		/// <summary>
		///		Add an ellipse to this path.
		/// </summary>
		public void AddEllipse (double x, double y, double width, double height) {
			AddEllipse (new RectangleF (x, y, width, height));
		}

		/// <summary>
		///		Add an arc to this path.
		/// </summary>
		public void AddArc (RectangleF rect, double startAngle, double sweepAngle) {
            // Angles are taken in degrees and converted to radians before reaching the geometry
            // layer.
            _path.AddEllipticArc(rect.ToRectV(), MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
		}

		/// <summary>
		///		Add an arc to this path.
		/// </summary>
		public void AddArc (double x, double y, double width, double height, double startAngle, double sweepAngle) {
			AddArc (new RectangleF (x, y, width, height), startAngle, sweepAngle);
		}

		/// <summary>
		///		Create a pie shaped wedge in the specified rect.
		/// </summary>
		/// <remarks>startAngle and sweepAngle are NOT in radians, but instead 
		/// expressed as a value between -360 and +360.0. 0.0 is the far right of the
		/// boundary.</remarks>
		/// <param name="rect">The boundary.</param>
		/// <param name="startAngle">Start angle.</param>
		/// <param name="sweepAngle">Sweep angle.</param>
		public void AddPie (RectangleF rect, double startAngle, double sweepAngle) {
            _path.AddPie(rect.ToRectV(), MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
		}

		/// <summary>
		///		Add a pie shaped wedge to this path.
		/// </summary>
		public void AddPie (double x, double y, double width, double height, double startAngle, double sweepAngle) {
			// This overload builds the double-precision rectangle directly rather than going
			// through RectangleF.
			RectangleD r = new RectangleD (x, y, width, height);
			_path.AddPie (r, MathUtil.DegreesToRadians (startAngle), MathUtil.DegreesToRadians (sweepAngle));
		}

		/// <summary>
		///		Add a curve interpolated from the points provided to this path.
		/// </summary>
		public void AddCurve (PointF [] pts)
        {
			AddCurve (pts, 0.5);
		}

		/// <summary>
		///		Add a curve interpolated from the points provided to this path, with the specified tension. 
		/// </summary>
		public void AddCurve (PointF [] pts, double tension) {
			if (pts == null)
				throw new ArgumentNullException ();
			if (pts.Length <= 1)
				throw new ArgumentException ();
            // The first point is merged into the figure, and the spline then runs from index 1
            // over pts.Length - 1 segments, e.g. 4 points give 3 segments.
            _path.AddMergedLine(pts[0].ToPointV());
			_path.AddCardinalSpline<PointF> (ListAdapterFactory.CreateList (pts), 1, pts.Length - 1, tension);
		}

		/// <summary>
		///		Add a curve interpolated from the specified segment of the points provided to this path.
		/// </summary>
		public void AddCurve (PointF [] pts, int offset, int numberOfSegments, double tension) {
			if (pts == null)
				throw new ArgumentNullException ();
			// offset must leave at least one point after it and the segments must fit, e.g. 5
			// points with offset 1 allow at most 3 segments.
			if (offset < 0 || offset >= pts.Length - 1 || numberOfSegments <= 0
				|| numberOfSegments > (pts.Length - (offset + 1)))
				throw new ArgumentException ();
            _path.AddMergedLine(pts[offset].ToPointV());
			_path.AddCardinalSpline<PointF> (ListAdapterFactory.CreateList (pts), offset + 1, numberOfSegments, tension);
		}

		/// <summary>
		///		Add a curve, interpolated between the points provided, to this path.
		/// </summary>
		public void AddCurve (Point [] pts) {
			AddCurve (pts, 0.5);
		}

		/// <summary>
		///		Add a curve interpolated from the points provided to this path, with the specified tension. 
		/// </summary>
		public void AddCurve (Point [] pts, double tension) {
			if (pts == null)
				throw new ArgumentNullException ();
			if (pts.Length <= 1)
				throw new ArgumentException ();
            _path.AddMergedLine(pts[0].ToPointV());
			_path.AddCardinalSpline<Point> (ListAdapterFactory.CreateList (pts), 1, pts.Length - 1, tension);
		}

		/// <summary>
		///		Add a curve interpolated from the specified segment of the points provided to this path.
		/// </summary>
		public void AddCurve (Point [] pts, int offset, int numberOfSegments, double tension) {
			if (pts == null)
				throw new ArgumentNullException ();
			if (offset < 0 || offset >= pts.Length - 1 || numberOfSegments <= 0
				|| numberOfSegments > (pts.Length - (offset + 1)))
				throw new ArgumentException ();
            _path.AddMergedLine(pts[offset].ToPointV());
			_path.AddCardinalSpline<Point> (ListAdapterFactory.CreateList (pts), offset + 1, numberOfSegments, tension);
		}

		/// <summary>
		///		Add a closed curve interpolated from the points provided to this path.
		/// </summary>
		public void AddClosedCurve (PointF [] pts)
        {
			AddClosedCurve (pts, 0.5);
		}

		/// <summary>
		///		Add a closed curve interpolated from the points provided to this path, with the specified tension. 
		/// </summary>
		public void AddClosedCurve (PointF [] pts, double tension)
        {
			if (pts == null)
				throw new ArgumentNullException ();
			// A closed curve needs at least three points; two or fewer throw.
			if (pts.Length <= 2)
				throw new ArgumentException ();
            _path.AddClosedCardinalSpline<PointF>(ListAdapterFactory.CreateList(pts), tension);
		}

		/// <summary>
		///		Add a closed curve interpolated from the points provided to this path, with the specified tension. 
		/// </summary>
		public void AddClosedCurve (Point [] pts) {
			AddClosedCurve (pts, 0.5);
		}

		/// <summary>
		///		Add a closed curve interpolated from the points provided to this path, with the specified tension. 
		/// </summary>
		public void AddClosedCurve (Point [] pts, double tension) {
			if (pts == null)
				throw new ArgumentNullException ();
			if (pts.Length <= 2)
				throw new ArgumentException ();
            _path.AddClosedCardinalSpline<Point>(ListAdapterFactory.CreateList(pts), tension);
		}

		/// <summary>
		///		Add a collection of connected lines to this path.
		/// </summary>
		public void AddLines (PointF [] pts) {
			// Unlike the other methods, a null array throws NullReferenceException here, and zero
			// or one point adds nothing without an error.
			if (pts.Length <= 1)
				return;
            _path.AddMergedLine(pts[0].ToPointV());
			for (int i = 1; i < pts.Length; i++)
                _path.AddLine(pts[i].ToPointV());
		}
			
		/// <summary>
		///		Add a collection of connected lines to this path.
		/// </summary>
		public void AddLines (Point [] pts) {
			if (pts.Length <= 1)
				return;
            _path.AddMergedLine(pts[0].ToPointV());
			for (int i = 1; i < pts.Length; i++)
                _path.AddLine(pts[i].ToPointV());
		}
			
		/// <summary>
		///		Add a closed polygon to this path.
		/// </summary>
		public void AddPolygon (PointF [] pts) {
			if (pts == null)
				throw new ArgumentNullException ();
			if (pts.Length <= 1)
				throw new ArgumentException ();
            // A polygon always starts a new figure with a move, unlike the merged lines, and the
            // last point closes the figure back to the first.
            _path.AddMoveTo(pts[0].ToPointV());
			// i is declared outside the loop so that after it ends it indexes the last point, e.g.
			// 4 points leave i at 3.
			int i;
			for (i = 1; i < pts.Length - 1; i++)
                _path.AddLine(pts[i].ToPointV());
            _path.AddClosingLine(pts[i].ToPointV());
		}
			
		/// <summary>
		///		Add a closed polygon to this path.
		/// </summary>
		public void AddPolygon (Point [] pts) {
			if (pts == null)
				throw new ArgumentNullException ();
			if (pts.Length <= 1)
				throw new ArgumentException ();
            _path.AddMoveTo(pts[0].ToPointV());
			int i;
			for (i = 1; i < pts.Length - 1; i++)
                _path.AddLine(pts[i].ToPointV());
            _path.AddClosingLine(pts[i].ToPointV());
		}
			
		/// <summary>
		///		Add a linked set of beziers to this path.
		/// </summary>
		public void AddBeziers (PointF [] pts) {
			if (pts == null)
				throw new ArgumentNullException ();
			// A bezier chain needs 3n+1 points with n at least 1, e.g. 4, 7 or 10; each step
			// consumes three points after the shared start.
			if (pts.Length <= 3 || (pts.Length % 3) != 1)
				throw new ArgumentException ();
            _path.AddMergedLine(pts[0].ToPointV());
			for (int i = 1; i < pts.Length; i += 3)
                _path.AddCubic(pts[i].ToPointV(), pts[i + 1].ToPointV(), pts[i + 2].ToPointV());
		}
			
		/// <summary>
		///		Add a linked set of beziers to this path.
		/// </summary>
		public void AddBeziers (params Point [] pts) {
			if (pts == null)
				throw new ArgumentNullException ();
			if (pts.Length <= 3 || (pts.Length % 3) != 1)
				throw new ArgumentException ();
            _path.AddMergedLine(pts[0].ToPointV());
			for (int i = 1; i < pts.Length; i += 3)
                _path.AddCubic(pts[i].ToPointV(), pts[i + 1].ToPointV(), pts[i + 2].ToPointV());
		}
			
		/// <summary>
		///		Add a collection of rectangles to this path.
		/// </summary>
		public void AddRectangles (RectangleF [] rects) {
			if (rects == null)
				throw new ArgumentNullException ();
			// An empty array throws rather than doing nothing.
			if (rects.Length == 0)
				throw new ArgumentException ();
            for (int i = 0; i < rects.Length; i++)
                _path.AddRectangle(rects[i].ToRectV());
		}
			
		/// <summary>
		///		Add a collection of rectangles to this path.
		/// </summary>
		public void AddRectangles (Rectangle [] rects) {
			if (rects == null)
				throw new ArgumentNullException ();
			if (rects.Length == 0)
				throw new ArgumentException ();
            for (int i = 0; i < rects.Length; i++)
                _path.AddRectangle(rects[i].ToRectVInt());
		}
			
		/// <summary>
		///		Add a string to this graphics path.
		/// </summary>
		public void AddString (string text, Font font, RectangleF rect, StringFormat format) {
			// The bitmap is sized from the origin to the far corner of the layout rectangle, so
			// text placed at rect.Left/Top still lands inside it. With an origin overload the size
			// is infinite, so the measured size of the text stands in for it.
			SizeF size = rect.Size;
			if (double.IsInfinity (size.Width) || double.IsInfinity (size.Height)) {
				using (Bitmap m = new Bitmap (1, 1))
				using (Graphics g = Graphics.FromImage (m))
					size = g.MeasureString (text, font, format);
			}
			Bitmap b = new Bitmap ((int) Math.Ceiling (rect.X + size.Width), (int) Math.Ceiling (rect.Y + size.Height));
			try {
				using (Graphics g = Graphics.FromImage (b)) {
					g.DrawString (text, font, Brushes.Black, rect, format);
				}
				// Text is drawn first, then the canvas built from the bitmap appends its recorded
				// path to this path, so the glyph outlines join whatever was already in _path
				// rather than replacing it.
				PageRenderer2 canvas = b.ToCanvas ();
				int n = 0;
				// The counter starts at zero for each call; it is passed by reference and its
				// value afterwards is not used.
				canvas.DrawPath (ref n, ref _path);
			} finally {
				b.Dispose ();
			}
		}
			
		/// <summary>
		///		Add a string to this graphics path.
		/// </summary>
		public void AddString (string text, FontFamily family, int style, double emSize, RectangleF rect, StringFormat format) {
			// emSize is taken in pixels whatever the font family's usual units.
			Font f = new Font (family, emSize, (FontStyle) style, GraphicsUnit.Pixel);
			AddString (text, f, rect, format);
		}
			
		/// <summary>
		///		Add a string to this graphics path.
		/// </summary>
		public void AddString (string text, FontFamily family, int style, double emSize, PointF origin, StringFormat format) {
			// An infinite size leaves the text unbounded to the right and below the origin.
			AddString (text, family, style, emSize, new RectangleF (origin, SizeF.Infinite), format);
		}

		/// <summary>
		///		Return true if the given point is within the clipped or unclipped fill region of this path.
		/// </summary>
		/// <param name="pt">The point to test.</param>
		public bool IsVisible (PointF pt) {
			return _path.ContainsPoint (pt.ToPointV ());
		}
			
		/// <summary>
		///		Return true if the given point is within the clipped or unclipped fill region of this path.
		/// </summary>
		public bool IsVisible (double x, double y) {
			return _path.ContainsPoint (new Point2D (x, y));
		}
			
		/// <summary>
		///		Transform all lines and beziers in this path into piecewise linear collections.
		/// </summary>
		public void Flatten () {
			Flatten (null, 0.25, true);
		}
			
		/// <summary>
		///		Transform all lines and beziers in this path into piecewise linear collections.
		/// </summary>
		public void Flatten (Matrix matrix) {
			Flatten (matrix, 0.25, true);
		}
			
		/// <summary>
		///		Transform all lines and beziers in this path into piecewise linear collections.
		/// </summary>
		/// <remarks>Flatness is not used in this implementation.</remarks>
		public void Flatten (Matrix matrix, double flatness) {
			// The flatness argument is ignored and 0.25 is always used, matching the remark above.
			Flatten (matrix, 0.25, true);
		}
			
		/// <summary>
		///		Transform all lines and beziers in this path into piecewise linear collections.
		/// </summary>
		public void Flatten (Matrix matrix, double flatness, bool lines) 
        {
            // A null or identity matrix skips the transform, so flattening alone never changes
            // point positions through a matrix.
            if (matrix != null && !matrix.IsIdentity)
				Transform (matrix);
			_path.FlattenCurves (flatness, lines);			
		}
			
		/// <summary>
		///		Widen this path with the specified pen.
		/// </summary>
		public void Widen (Pen pen)
        {
            // Curves are flattened with a coarse tolerance of 50 and lines set to false before
            // stroking, so OutlineStroke only ever sees straight segments.
            _path.FlattenCurves(50, false); // ensure beziers flattened to line segments before widening
			_path.OutlineStroke (pen._pen);
		}
			
		/// <summary>
		///		Widen this path with the specified pen and transformation.
		/// </summary>
		public void Widen (Pen pen, Matrix matrix)
        {
			// Transform throws ArgumentNullException when matrix is null, so this overload needs a
			// matrix, unlike Flatten which accepts null.
			Transform (matrix);
			Widen (pen);
		}
			
		/// <summary>
		///		Widen this path with the specified pen and transformation.
		/// </summary>
		public void Widen (Pen pen, Matrix matrix, double flatness) {	
			// Flattening runs before the transform, so the flatness tolerance applies in
			// untransformed coordinates; Widen then flattens again with its own tolerance of 50.
			Flatten (null, flatness);
            Widen (pen, matrix);
		}
	}
}
