/*
 * Wraps a single GeometryPath held in _path and exposes a drawing-path interface over it: figures
 * are built up by the Add methods, read back as points and type bytes, measured, transformed,
 * flattened and widened in place. Every public member forwards to _path, converting PointF, Point
 * and RectangleF arguments to the geometry types and angles from degrees to radians on the way.
 * Most Add methods feed their first point to AddMergedLine and then add segments, while AddPolygon
 * starts with AddMoveTo and ends with AddClosingLine. The methods that change the path act on this
 * instance, so GetBounds with a pen works on a clone to leave the original untouched.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue9
{
    /// <summary>Represents a series of connected lines and curves.</summary>
    public sealed class GraphicsPath : IDisposable
    {
        /// <summary>
        /// Hidden from debugger views; holds all geometry for this path, and every member reads or
        /// mutates it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GeometryPath _path = new();

        public GraphicsPath() { }

        // Internal duplicate constructor.
        private GraphicsPath(GraphicsPath v)
        {
            // The source path is passed by ref so CopyFrom reads the other instance's field
            // directly; Clone relies on this constructor to give an independent copy.
            _path.CopyFrom(ref v._path);
        }

        public GraphicsPath(FillMode fillMode)
        {
            _path.Initialize((FillRule2)fillMode);
        }

        public GraphicsPath(PointF[] pts, byte[] types)
        {
            // With no fill mode given, the rule argument is 0; the overloads below pass the
            // caller's FillMode cast to FillRule2 instead.
            _path.InitializeFromVerbs(GeometryAccessors.WrapCharRanges(pts), types, 0);
        }

        public GraphicsPath(PointF[] pts, byte[] types, FillMode fillMode)
        {
            _path.InitializeFromVerbs(GeometryAccessors.WrapCharRanges(pts), types, (FillRule2)fillMode);
        }

        public GraphicsPath(Point[] pts, byte[] types)
        {
            _path.InitializeFromVerbs(GeometryAccessors.WrapCharRanges(pts), types, 0);
        }

        public GraphicsPath(Point[] pts, byte[] types, FillMode fillMode)
        {
            _path.InitializeFromVerbs(GeometryAccessors.WrapCharRanges(pts), types, (FillRule2)fillMode);
        }

        public void Dispose()
        {
        }

        public FillMode FillMode
        {
            // FillMode and FillRule2 are converted by plain casts, so the value round-trips
            // through _path.Rule unchanged.
            get => (FillMode)_path.Rule;
            set => _path.Rule = (FillRule2)value;
        }

        public int PointCount => _path.CountPoints();

        public byte[] PathTypes
        {
            get
            {
                // An empty path throws here, whereas PathData below returns empty arrays for the
                // same state.
                if (_path.CountPoints() <= 0)
                    throw new ArgumentException();
                return _path.ToCompactBytes();
            }
        }

        public PointF[] PathPoints
        {
            get
            {
                if (_path.CountPoints() <= 0)
                    throw new ArgumentException();
                // Each stored point is copied into a fresh PointF array, so later edits to the
                // returned array do not reach _path.
                var pts = new PointF[_path.CountPoints()];
                for (var i = 0; i < pts.Length; i++)
                    pts[i].SetV(_path.Points[i]);
                return pts;
            }
        }

        public PathData PathData
        {
            get
            {
                // Unlike PathTypes and PathPoints, this has no empty check: a path with no points
                // yields a zero-length type array and a zero-length point array.
                var pd = new PathData();
                pd.Types = _path.ToCompactBytes();
                pd.Points = new PointF[_path.CountPoints()];
                for (var i = 0; i < pd.Points.Length; i++)
                    pd.Points[i].SetV(_path.Points[i]);
                return pd;
            }
        }

        public GraphicsPath Clone()
        {
            return new GraphicsPath(this);
        }

        public PointF GetLastPoint()
        {
            if (_path.CountPoints() <= 0)
                throw new ArgumentException();
            // The last point is at index CountPoints() - 1, which the check above keeps at 0 or
            // more.
            return new PointF(_path.Points[_path.CountPoints() - 1]);
        }

        public RectangleF GetBounds()
        {
            if (_path.CountPoints() <= 0)
                throw new ArgumentException();
            return new RectangleF(_path.GetBounds());
        }

        public RectangleF GetBounds(Matrix matrix)
        {
            if (_path.CountPoints() <= 0)
                throw new ArgumentException();
            // The matrix is passed by ref into its own affine field; the path's points themselves
            // are not transformed.
            return new RectangleF(_path.GetTransformedBounds(ref matrix._affine));
        }

        public RectangleF GetBounds(Matrix matrix, Pen pen)
        {
            // Widen a copy and get the bounds of that.
            GraphicsPath p = Clone();
            // Widen first applies Transform with the matrix, which throws ArgumentNullException
            // when the matrix is null, and then outlines the stroke; the bounds come from that
            // result.
            p.Widen(pen, matrix);
            return p.GetBounds();
        }

        public void Reset() => _path.Clear();

        public void Reverse() => _path.Reverse();

        public void SetMarkers() => _path.MarkLastAsBoundary();

        public void ClearMarkers() => _path.ClearBoundaryMarks();

        public void Transform(Matrix matrix)
        {
            if (matrix == null)
                throw new ArgumentNullException();
            _path.Transform(ref matrix._affine);
        }

        public void CloseAllFigures() => _path.Finish();

        public void CloseFigure() => _path.MarkLastSegmentEnd();

        public void StartFigure() => _path.StartNewFigure();

        /// <summary>Add a line from one point to another.</summary>
        /// <param name="pt1">The start of the line.</param>
        /// <param name="pt2">The end of the line.</param>
        public void AddLine(PointF pt1, PointF pt2)
        {
            // The start point goes through AddMergedLine before the end point is added as a line;
            // the same start-then-segments pattern is used by AddBezier, AddCurve, AddLines and
            // AddBeziers.
            _path.AddMergedLine(pt1.ToPointV());
            _path.AddLine(pt2.ToPointV());
        }

        /// <summary>Add a line from one point to another.</summary>
        /// <param name="x1">The start x.</param>
        /// <param name="y1">The start y.</param>
        /// <param name="x2">The end x.</param>
        /// <param name="y2">The end y.</param>
        public void AddLine(double x1, double y1, double x2, double y2)
        {
            _path.AddMergedLine(new Point2D(x1, y1));
            _path.AddLine(new Point2D(x2, y2));
        }

        /// <summary>Add a bezier curve.</summary>
        /// <param name="pt1">The start point.</param>
        /// <param name="pt2">The first control point.</param>
        /// <param name="pt3">The second control point.</param>
        /// <param name="pt4">The end point.</param>
        public void AddBezier(PointF pt1, PointF pt2, PointF pt3, PointF pt4)
        {
            _path.AddMergedLine(pt1.ToPointV());
            _path.AddCubic(pt2.ToPointV(), pt3.ToPointV(), pt4.ToPointV());
        }

        /// <summary>Add a bezier curve.</summary>
        /// <param name="x1">The start x</param>
        /// <param name="y1">The start y.</param>
        /// <param name="x2">The first control point x.</param>
        /// <param name="y2">The first control point y.</param>
        /// <param name="x3">The second control point x.</param>
        /// <param name="y3">The second control point y.</param>
        /// <param name="x4">The end point x.</param>
        /// <param name="y4">The end point y.</param>
        public void AddBezier(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            _path.AddMergedLine(new Point2D(x1, y1));
            _path.AddCubic(new Point2D(x2, y2), new Point2D(x3, y3), new Point2D(x4, y4));
        }

        /// <summary>Add a bezier curve.</summary>
        /// <param name="pt1">The start point.</param>
        /// <param name="pt2">The first control point.</param>
        /// <param name="pt3">The second control point.</param>
        /// <param name="pt4">The end point.</param>
        public void AddBezier(Point pt1, Point pt2, Point pt3, Point pt4)
        {
            _path.AddMergedLine(pt1.ToPointV());
            _path.AddCubic(pt2.ToPointV(), pt3.ToPointV(), pt4.ToPointV());
        }

        public void AddRectangle(RectangleF rect)
        {
            _path.AddRectangle(rect.ToRectV());
        }

        public void AddEllipse(RectangleF rect)
        {
            _path.AddEllipse(rect.ToRectV());
        }

        public void AddEllipse(double x, double y, double width, double height)
        {
            AddEllipse(new RectangleF(x, y, width, height));
        }

        public void AddArc(RectangleF rect, double startAngle, double sweepAngle)
        {
            // Angles arrive in degrees and are converted to radians before reaching the geometry
            // layer; the same applies to AddPie.
            _path.AddEllipticArc(rect.ToRectV(), MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
        }

        public void AddArc(double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            AddArc(new RectangleF(x, y, width, height), startAngle, sweepAngle);
        }

        public void AddPie(RectangleF rect, double startAngle, double sweepAngle)
        {
            _path.AddPie(rect.ToRectV(), MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
        }

        public void AddPie(double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            // Builds the RectangleD directly instead of going through RectangleF and ToRectV as
            // the other AddPie overload does.
            RectangleD r = new RectangleD(x, y, width, height);
            _path.AddPie(r, MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
        }

        public void AddCurve(PointF[] pts)
        {
            // The default tension is 0.5; the closed-curve overloads use the same default.
            AddCurve(pts, 0.5);
        }

        public void AddCurve(PointF[] pts, double tension)
        {
            if (pts == null)
                throw new ArgumentNullException();
            if (pts.Length <= 1)
                throw new ArgumentException();
            // The spline reads from index 1 onward, one segment per remaining point; for 4 points,
            // segments use indices 1 to 3 after starting at pts[0].
            _path.AddMergedLine(pts[0].ToPointV());
            _path.AddCardinalSpline(GeometryAccessors.WrapCharRanges(pts), 1, pts.Length - 1, tension);
        }

        public void AddCurve(PointF[] pts, int offset, int numberOfSegments, double tension)
        {
            if (pts == null)
                throw new ArgumentNullException();
            // The offset must leave at least one point after it and the segment count must fit in
            // what follows; for 5 points and offset 1, offset must be below 4 and numberOfSegments
            // at most 3, and the spline starts reading at index 2.
            if (offset < 0 || offset >= pts.Length - 1 || numberOfSegments <= 0 || numberOfSegments > pts.Length - (offset + 1))
                throw new ArgumentException();
            _path.AddMergedLine(pts[offset].ToPointV());
            _path.AddCardinalSpline(GeometryAccessors.WrapCharRanges(pts), offset + 1, numberOfSegments, tension);
        }

        public void AddCurve(Point[] pts)
        {
            AddCurve(pts, 0.5);
        }

        public void AddCurve(Point[] pts, double tension)
        {
            if (pts == null)
                throw new ArgumentNullException();
            if (pts.Length <= 1)
                throw new ArgumentException();
            _path.AddMergedLine(pts[0].ToPointV());
            _path.AddCardinalSpline(GeometryAccessors.WrapCharRanges(pts), 1, pts.Length - 1, tension);
        }

        public void AddCurve(Point[] pts, int offset, int numberOfSegments, double tension)
        {
            if (pts == null)
                throw new ArgumentNullException();
            if (offset < 0 || offset >= pts.Length - 1 || numberOfSegments <= 0 || numberOfSegments > pts.Length - (offset + 1))
                throw new ArgumentException();
            _path.AddMergedLine(pts[offset].ToPointV());
            _path.AddCardinalSpline(GeometryAccessors.WrapCharRanges(pts), offset + 1, numberOfSegments, tension);
        }

        public void AddClosedCurve(PointF[] pts)
        {
            AddClosedCurve(pts, 0.5);
        }

        public void AddClosedCurve(PointF[] pts, double tension)
        {
            if (pts == null)
                throw new ArgumentNullException();
            // A closed curve needs at least three points; no start point is added first, unlike
            // the open curve overloads.
            if (pts.Length <= 2)
                throw new ArgumentException();
            _path.AddClosedCardinalSpline(GeometryAccessors.WrapCharRanges(pts), tension);
        }

        public void AddClosedCurve(Point[] pts)
        {
            AddClosedCurve(pts, 0.5);
        }

        public void AddClosedCurve(Point[] pts, double tension)
        {
            if (pts == null)
                throw new ArgumentNullException();
            if (pts.Length <= 2)
                throw new ArgumentException();
            _path.AddClosedCardinalSpline(GeometryAccessors.WrapCharRanges(pts), tension);
        }

        public void AddLines(PointF[] pts)
        {
            // Zero or one point adds nothing and raises no error, unlike AddPolygon, which throws
            // for the same input.
            if (pts.Length <= 1)
                return;
            _path.AddMergedLine(pts[0].ToPointV());
            for (var i = 1; i < pts.Length; i++)
                _path.AddLine(pts[i].ToPointV());
        }

        public void AddLines(Point[] pts)
        {
            if (pts.Length <= 1)
                return;
            _path.AddMergedLine(pts[0].ToPointV());
            for (var i = 1; i < pts.Length; i++)
                _path.AddLine(pts[i].ToPointV());
        }

        public void AddPolygon(PointF[] pts)
        {
            if (pts == null)
                throw new ArgumentNullException();
            if (pts.Length <= 1)
                throw new ArgumentException();
            _path.AddMoveTo(pts[0].ToPointV());
            int i;
            // For 4 points this adds a move to pts[0], lines to pts[1] and pts[2], then a closing
            // line to pts[3]; with exactly 2 points the loop does not run, i stays 1, and the
            // closing line goes to pts[1].
            for (i = 1; i < pts.Length - 1; i++)
                _path.AddLine(pts[i].ToPointV());
            // i holds the last index here because the loop stops at pts.Length - 1.
            _path.AddClosingLine(pts[i].ToPointV());
        }

        public void AddPolygon(Point[] pts)
        {
            if (pts == null)
                throw new ArgumentNullException();
            if (pts.Length <= 1)
                throw new ArgumentException();
            _path.AddMoveTo(pts[0].ToPointV());
            int i;
            for (i = 1; i < pts.Length - 1; i++)
                _path.AddLine(pts[i].ToPointV());
            _path.AddClosingLine(pts[i].ToPointV());
        }

        public void AddBeziers(PointF[] pts)
        {
            if (pts == null)
                throw new ArgumentNullException();
            // Valid lengths are 3n + 1 (4, 7, 10, ...): one start point plus three points per
            // cubic; for 7 points, cubics are added at i = 1 and i = 4.
            if (pts.Length <= 3 || pts.Length % 3 != 1)
                throw new ArgumentException();
            _path.AddMergedLine(pts[0].ToPointV());
            for (var i = 1; i < pts.Length; i += 3)
                _path.AddCubic(pts[i].ToPointV(), pts[i + 1].ToPointV(), pts[i + 2].ToPointV());
        }

        public void AddBeziers(params Point[] pts)
        {
            if (pts == null)
                throw new ArgumentNullException();
            if (pts.Length <= 3 || pts.Length % 3 != 1)
                throw new ArgumentException();
            _path.AddMergedLine(pts[0].ToPointV());
            for (var i = 1; i < pts.Length; i += 3)
                _path.AddCubic(pts[i].ToPointV(), pts[i + 1].ToPointV(), pts[i + 2].ToPointV());
        }

        public void AddRectangles(RectangleF[] rects)
        {
            if (rects == null)
                throw new ArgumentNullException();
            // An empty array is rejected rather than treated as a no-op.
            if (rects.Length == 0)
                throw new ArgumentException();
            for (var i = 0; i < rects.Length; i++)
                _path.AddRectangle(rects[i].ToRectV());
        }

        public void AddRectangles(Rectangle[] rects)
        {
            if (rects == null)
                throw new ArgumentNullException();
            if (rects.Length == 0)
                throw new ArgumentException();
            for (var i = 0; i < rects.Length; i++)
                _path.AddRectangle(rects[i].ToRectVInt());
        }

        public void AddString(string text, Font font, RectangleF rect, StringFormat format)
        {
            // The bitmap reaches from the origin to the rectangle's far corner, so the text lands
            // at the rectangle's own coordinates. A rectangle with infinite size takes the measured
            // size of the text instead.
            SizeF size = rect.Size;
            // When either dimension is infinite, as passed by the origin-based AddString overload,
            // the text is measured on a 1x1 scratch bitmap and that size replaces the rectangle's
            // size.
            if (double.IsInfinity(size.Width) || double.IsInfinity(size.Height))
            {
                using (Bitmap measure = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(measure))
                    size = g.MeasureString(text, font, format);
            }
            // The width and height run from the origin to the far corner, rounded up; a rectangle
            // at (10, 20) sized 100 by 30 gives a 110 by 50 bitmap.
            using (Bitmap bmp = new Bitmap((int)Math.Ceiling(rect.X + size.Width), (int)Math.Ceiling(rect.Y + size.Height)))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.DrawString(text, font, Brushes.Black, rect, format);
                PageRenderer2 canvas = bmp.ToCanvas();
                int context = 0;
                // The rendered bitmap's canvas receives _path by ref, with a context value
                // starting at 0.
                canvas.DrawPath(ref context, ref _path);
            }
        }

        public void AddString(string text, FontFamily family, int style, double emSize, RectangleF rect, StringFormat format)
        {
            // The em size is taken in pixels and the integer style is cast straight to FontStyle.
            Font font = new Font(family, emSize, (FontStyle)style, GraphicsUnit.Pixel);
            AddString(text, font, rect, format);
        }

        public void AddString(string text, FontFamily family, int style, double emSize, PointF origin, StringFormat format)
        {
            // SizeF.Infinite makes the rectangle overload measure the text to size its bitmap.
            AddString(text, family, style, emSize, new RectangleF(origin, SizeF.Infinite), format);
        }

        public bool IsVisible(PointF pt)
        {
            return _path.ContainsPoint(pt.ToPointV());
        }

        public bool IsVisible(double x, double y)
        {
            return _path.ContainsPoint(new Point2D(x, y));
        }

        public void Flatten()
        {
            // The parameterless and matrix-only overloads use a flatness of 0.25 and pass true for
            // lines.
            Flatten(null, 0.25, true);
        }

        public void Flatten(Matrix matrix)
        {
            Flatten(matrix, 0.25, true);
        }

        public void Flatten(Matrix matrix, double flatness)
        {
            Flatten(matrix, flatness, true);
        }

        public void Flatten(Matrix matrix, double flatness, bool lines)
        {
            // A null or identity matrix skips the transform, so only flattening happens.
            if (matrix != null && !matrix.IsIdentity)
                Transform(matrix);
            _path.FlattenCurves(flatness, lines);
        }

        public void Widen(Pen pen)
        {
            // Curves are flattened with a fixed tolerance of 50.0 before the outline is built,
            // regardless of any flatness chosen earlier.
            _path.FlattenCurves(50.0, false);
            _path.OutlineStroke(pen._pen);
        }

        public void Widen(Pen pen, Matrix matrix)
        {
            // Transform throws ArgumentNullException for a null matrix, so this overload requires
            // one.
            Transform(matrix);
            Widen(pen);
        }

        public void Widen(Pen pen, Matrix matrix, double flatness)
        {
            // Flattening at the caller's tolerance runs before the transform and widening;
            // Widen(pen) then flattens again at 50.0.
            Flatten(null, flatness);
            Widen(pen, matrix);
        }
    }
}
