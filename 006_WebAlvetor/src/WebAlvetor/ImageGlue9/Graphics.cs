/*
 * Wraps an image in a drawing surface and forwards every call to one graphics context, created by
 * FromImage from the image's canvas. Properties for units, scale, clip, transform and quality
 * hints read and write context state. The methods validate pens, point counts and enum modes,
 * convert RectangleF, PointF and SizeF to the context's double-based types and degrees to radians,
 * then forward. Measuring methods return context results rebuilt as SizeF or Region values.
 * Dispose releases the context, and the object should not be drawn on afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue9 {

  /// <summary>
  /// Instances can only be made through FromImage, because the constructor is private and the class
  /// is sealed.
  /// </summary>
  public sealed class Graphics: IDisposable {

    /// <summary>
    /// The one context that every property and method of this class forwards to; Dispose releases
    /// it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IGraphicsContext<HandleHolder> _canvas;

    /// <summary>
    /// Wraps the renderer from the image in a GraphicsCanvas, so all later calls work on that
    /// image's pixels.
    /// </summary>
    private Graphics(PageRenderer2 canvas) {
      _canvas = new GraphicsCanvas(canvas);
    }

    /// <summary>
    /// Drawing through the returned object changes the image it came from.
    /// </summary>
    public static Graphics FromImage(Image image) {
      return new Graphics(image.ToCanvas());
    }

    /// <summary>
    /// The null check keeps Dispose from throwing if the context was never set; the field is not
    /// cleared, so a second call reaches the context again.
    /// </summary>
    public void Dispose() {
      if (_canvas != null) {
        _canvas.Dispose();
      }
    }

    /// <summary>
    /// Taken from the context's LineWidth value; DrawImageUnscaled and DrawImage use it as the
    /// horizontal resolution when converting point sizes into the page unit.
    /// </summary>
    public double DpiX {
      get { return _canvas.LineWidth(); }
    }

    /// <summary>
    /// Taken from the context's MiterLimit value; used as the vertical resolution in the same
    /// conversions as DpiX.
    /// </summary>
    public double DpiY {
      get { return _canvas.MiterLimit(); }
    }

    /// <summary>
    /// Stored in the context through GetBrush and SetBrush, cast between GraphicsUnit and
    /// NativeGraphicsUnit by numeric value; DrawImage reads the same context value as its target
    /// unit.
    /// </summary>
    public GraphicsUnit PageUnit {
      get { return (GraphicsUnit)_canvas.GetBrush(); }
      set { _canvas.SetBrush((NativeGraphicsUnit)value); }
    }

    /// <summary>
    /// Kept in the context as its flatness value, so reading it returns whatever SetFlatness last
    /// stored.
    /// </summary>
    public double PageScale {
      get { return _canvas.GetFlatness(); }
      set { _canvas.SetFlatness(value); }
    }

    /// <summary>
    /// Both bounds properties build a new RectangleF from a context value on each read, so changing
    /// the returned rectangle does not change the clip.
    /// </summary>
    public RectangleF ClipBounds {
      get { return new RectangleF(_canvas.GetTransform()); }
    }

    public RectangleF VisibleClipBounds {
      get { return new RectangleF(_canvas.GetClipBounds()); }
    }

    public bool IsClipEmpty {
      get { return _canvas.IsAntialiased(); }
    }

    public bool IsVisibleClipEmpty {
      get { return _canvas.IsAdjusting(); }
    }

    /// <summary>
    /// This and the following hint properties convert between public and context enums by numeric
    /// value, so matching members of each pair must keep the same numbers.
    /// </summary>
    public InterpolationMode InterpolationMode {
      get { return (InterpolationMode)_canvas.GetFont(); }
      set { _canvas.SetFont((InterpolationKind)value); }
    }

    internal SmoothingKind SmoothingMode {
      get { return (SmoothingKind)_canvas.GetStrokeStyle(); }
      set { _canvas.SetStrokeStyle((LineJoinStyle)value); }
    }

    internal TextRenderingKind TextRenderingHint {
      get { return (TextRenderingKind)_canvas.GetFillStyle(); }
      set { _canvas.SetFillStyle((global::DashStyle)value); }
    }

    internal int TextContrast {
      get { return _canvas.TextContrast; }
      set { _canvas.TextContrast = value; }
    }

    internal CompositingKind CompositingQuality {
      get { return (CompositingKind)_canvas.CompositingQuality; }
      set { _canvas.CompositingQuality = (CompositingNative)value; }
    }

    /// <summary>
    /// Each read returns a new Matrix built from the context buffer passed by reference; setting
    /// passes the matrix's affine field by reference.
    /// </summary>
    public Matrix Transform {
      get { return new Matrix(ref _canvas.GetPathBuffer()); }
      set { _canvas.SetPathBuffer(ref value._affine); }
    }

    /// <summary>
    /// Each read makes a new Region and fills its handle from the context with the flag false; the
    /// setter uses the same false flag, unlike SetClip(Graphics), which uses true and releases its
    /// handle.
    /// </summary>
    public Region Clip {
      get {
        var region = new Region();
        _canvas.ReadPixels(out region._region, false);
        return region;
      }
      set {
        _canvas.SetClip(ref value._region, false);
      }
    }

    /// <summary>
    /// Sends FlushKind.Flush; the internal overload passes a FlushIntent cast by value to
    /// FlushKind.
    /// </summary>
    public void Flush() {
      _canvas.Flush(FlushKind.Flush);
    }

    internal void Flush(FlushIntent intention) {
      _canvas.Flush((FlushKind)intention);
    }

    /// <summary>
    /// Moves the clip by dx and dy through the context's Translate call.
    /// </summary>
    public void TranslateClip(double dx, double dy) {
      _canvas.Translate(dx, dy);
    }

    public void ResetClip() {
      _canvas.ResetClip();
    }

    public void SetClip(RectangleF rect) {
      _canvas.SetClip(rect.ToRectV());
    }

    public void SetClip(GraphicsPath path) {
      _canvas.SetClip(ref path._path);
    }

    /// <summary>
    /// Copies the clip of another Graphics into this one, reading that clip as a handle with the
    /// flag true.
    /// </summary>
    internal void SetClip(Graphics g) {
      ResourceHandle region;
      g._canvas.ReadPixels(out region, true);
      _canvas.SetClip(ref region, true);
      // Release must come after SetClip, because the handle is still in use until the copy is
      // done.
      region.Release();
    }

    public void IntersectClip(RectangleF rect) {
      _canvas.IntersectClip(rect.ToRectV());
    }

    public void IntersectClip(Region region) {
      _canvas.IntersectClip(ref region._region);
    }

    /// <summary>
    /// Only Replace, Intersect and Union are mapped, to set, intersect and union context calls; any
    /// other mode falls through the switch to InvalidEnumArgumentException.
    /// </summary>
    public void SetClip(RectangleF rect, CombineMode mode) {
      switch (mode) {
        case CombineMode.Replace: _canvas.SetClip(rect.ToRectV()); return;
        case CombineMode.Intersect: _canvas.IntersectClip(rect.ToRectV()); return;
        case CombineMode.Union: _canvas.UnionClip(rect.ToRectV()); return;
      }
      throw new InvalidEnumArgumentException();
    }

    /// <summary>
    /// Same mode mapping as the rectangle overload, using the path's handle.
    /// </summary>
    public void SetClip(GraphicsPath path, CombineMode mode) {
      switch (mode) {
        case CombineMode.Replace: _canvas.SetClip(ref path._path); return;
        case CombineMode.Intersect: _canvas.IntersectClip(ref path._path); return;
        case CombineMode.Union: _canvas.UnionClip(ref path._path); return;
      }
      throw new InvalidEnumArgumentException();
    }

    public void SetClip(Region region, CombineMode mode) {
      switch (mode) {
        // Replace passes the region handle with the flag false, as the Clip setter does.
        case CombineMode.Replace: _canvas.SetClip(ref region._region, false); return;
        case CombineMode.Intersect: _canvas.IntersectClip(ref region._region); return;
        case CombineMode.Union: _canvas.UnionClip(ref region._region); return;
      }
      throw new InvalidEnumArgumentException();
    }

    /// <summary>
    /// Forwards to the context's Restore call.
    /// </summary>
    public void ResetTransform() {
      _canvas.Restore();
    }

    /// <summary>
    /// The overload without an order does the same as MatrixOrder.Prepend.
    /// </summary>
    public void TranslateTransform(double dx, double dy) {
      _canvas.MoveTo2(dx, dy);
    }

    /// <summary>
    /// Prepend is sent to MoveTo2 and Append to LineTo2; any other order throws
    /// InvalidEnumArgumentException.
    /// </summary>
    public void TranslateTransform(double dx, double dy, MatrixOrder order) {
      switch (order) {
        case MatrixOrder.Prepend: _canvas.MoveTo2(dx, dy); return;
        case MatrixOrder.Append: _canvas.LineTo2(dx, dy); return;
        default: throw new InvalidEnumArgumentException();
      }
    }

    /// <summary>
    /// Like TranslateTransform, the overload without an order matches Prepend, which goes to
    /// CurveTo, while Append goes to ArcTo.
    /// </summary>
    public void ScaleTransform(double sx, double sy) {
      _canvas.CurveTo(sx, sy);
    }

    public void ScaleTransform(double sx, double sy, MatrixOrder order) {
      switch (order) {
        case MatrixOrder.Prepend: _canvas.CurveTo(sx, sy); return;
        case MatrixOrder.Append: _canvas.ArcTo(sx, sy); return;
        default: throw new InvalidEnumArgumentException();
      }
    }

    /// <summary>
    /// The angle is given in degrees and sent as radians, so 90 becomes about 1.5708; this overload
    /// matches Prepend in the next one.
    /// </summary>
    public void RotateTransform(double angle) {
      _canvas.ScaleBy(MathUtil.DegreesToRadians(angle));
    }

    public void RotateTransform(double angle, MatrixOrder order) {
      switch (order) {
        case MatrixOrder.Prepend: _canvas.ScaleBy(MathUtil.DegreesToRadians(angle)); return;
        // Prepend goes to ScaleBy and Append to RotateBy, both with the angle already converted to
        // radians.
        case MatrixOrder.Append: _canvas.RotateBy(MathUtil.DegreesToRadians(angle)); return;
        default: throw new InvalidEnumArgumentException();
      }
    }

    /// <summary>
    /// The matrix's affine field is passed by reference; without an order this matches Prepend
    /// (AppendPath), while Append goes to StrokePath.
    /// </summary>
    public void MultiplyTransform(Matrix matrix) {
      _canvas.AppendPath(ref matrix._affine);
    }

    public void MultiplyTransform(Matrix matrix, MatrixOrder order) {
      switch (order) {
        case MatrixOrder.Prepend: _canvas.AppendPath(ref matrix._affine); return;
        case MatrixOrder.Append: _canvas.StrokePath(ref matrix._affine); return;
        default: throw new InvalidEnumArgumentException();
      }
    }

    /// <summary>
    /// Gives ArgumentNullException naming paramName for a null pen, otherwise an
    /// InvalidCastException about pen type; callers throw whatever it returns.
    /// </summary>
    private static Exception NewPenException(Pen pen, string paramName) {
      if (pen == null) {
        return new ArgumentNullException(paramName);
      }
      return new InvalidCastException("Pen type must match destination image pixel type.");
    }

    /// <summary>
    /// Same split as NewPenException: null gives ArgumentNullException, a non-null image gives
    /// InvalidCastException.
    /// </summary>
    private static Exception NewImageException(Image image, string paramName) {
      if (image == null) {
        return new ArgumentNullException(paramName);
      }
      return new InvalidCastException("Image type must match destination image pixel type.");
    }

    /// <summary>
    /// Passes the colour's value by reference to the context's SetMatrix call.
    /// </summary>
    public void Clear(Color color) {
      _canvas.SetMatrix(ref color._color);
    }

    /// <summary>
    /// The corner radius is converted to the context's size type along with the rectangle; the
    /// brush's root object is what gets drawn with.
    /// </summary>
    public void FillRoundRectangle(Brush brush, RectangleF rect, SizeF cornerRadius) {
      _canvas.FillRect(brush._root, rect.ToRectV(), cornerRadius.ToSizeV());
    }

    public void FillRectangle(Brush brush, RectangleF rect) {
      _canvas.FillRect(brush._root, rect.ToRectV());
    }

    public void FillRectangle(Brush brush, double x, double y, double width, double height) {
      FillRectangle(brush, new RectangleF(x, y, width, height));
    }

    /// <summary>
    /// FillMode.Alternate is the default fill rule when none is given.
    /// </summary>
    public void FillPolygon(Brush brush, PointF[] pts) {
      FillPolygon(brush, pts, FillMode.Alternate);
    }

    /// <summary>
    /// At least two points are required; a null array throws ArgumentNullException and one or zero
    /// points throw ArgumentException. The mode is cast to FillRule2 by numeric value.
    /// </summary>
    public void FillPolygon(Brush brush, PointF[] pts, FillMode mode) {
      if (pts == null) { throw new ArgumentNullException(); }
      if (pts.Length <= 1) { throw new ArgumentException(); }
      _canvas.FillPolygon<PointF>(brush._root, GeometryAccessors.WrapCharRanges(pts), (FillRule2)mode);
    }

    public void FillPolygon(Brush brush, Point[] pts) {
      FillPolygon(brush, pts, FillMode.Alternate);
    }

    /// <summary>
    /// Integer points are converted to a PointF array first, so validation happens in the PointF
    /// overload.
    /// </summary>
    public void FillPolygon(Brush brush, Point[] pts, FillMode mode) {
      FillPolygon(brush, PointF.FromArray(pts), mode);
    }

    public void FillEllipse(Brush brush, RectangleF rect) {
      _canvas.FillEllipse(brush._root, rect.ToRectV());
    }

    public void FillEllipse(Brush brush, double x, double y, double width, double height) {
      FillEllipse(brush, new RectangleF(x, y, width, height));
    }

    /// <summary>
    /// Both angles are in degrees and sent as radians, so a start of 180 and a sweep of 90 become
    /// about 3.1416 and 1.5708.
    /// </summary>
    public void FillPie(Brush brush, RectangleF rect, double startAngle, double sweepAngle) {
      _canvas.FillPie(brush._root, rect.ToRectV(), MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
    }

    public void FillPie(Brush brush, double x, double y, double width, double height, double startAngle, double sweepAngle) {
      FillPie(brush, new RectangleF(x, y, width, height), startAngle, sweepAngle);
    }

    public void FillClosedCurve(Brush brush, PointF[] points) {
      FillClosedCurve(brush, points, FillMode.Alternate, 0.5);
    }

    public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode) {
      FillClosedCurve(brush, points, mode, 0.5);
    }

    /// <summary>
    /// At least three points are required; the shorter overloads pass tension 0.5 and Alternate.
    /// </summary>
    public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode, double tension) {
      if (points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 2) { throw new ArgumentException(); }
      _canvas.FillPolygonScaled<PointF>(brush._root, GeometryAccessors.WrapCharRanges(points), (FillRule2)mode, tension);
    }

    public void FillClosedCurve(Brush brush, Point[] points) {
      FillClosedCurve(brush, points, FillMode.Alternate, 0.5);
    }

    public void FillClosedCurve(Brush brush, Point[] points, FillMode mode) {
      FillClosedCurve(brush, points, mode, 0.5);
    }

    public void FillClosedCurve(Brush brush, Point[] points, FillMode mode, double tension) {
      FillClosedCurve(brush, PointF.FromArray(points), mode, tension);
    }

    public void FillPath(Brush brush, GraphicsPath path) {
      _canvas.FillPath(brush._root, ref path._path);
    }

    public void FillRegion(Brush brush, Region region) {
      _canvas.FillRegion(brush._root, ref region._region);
    }

    /// <summary>
    /// Unlike the fill methods, every draw method here checks the pen for null before forwarding.
    /// </summary>
    public void DrawLine(Pen pen, PointF pt1, PointF pt2) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawLine(ref pen._pen, pt1.ToPointV(), pt2.ToPointV());
    }

    public void DrawLine(Pen pen, double x1, double y1, double x2, double y2) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawLine(ref pen._pen, new Point2D(x1, y1), new Point2D(x2, y2));
    }

    /// <summary>
    /// The second, third and fourth control points are packed into the Origin, XAxis and YAxis
    /// fields of an AffineMatrix, while the first point is passed separately as the start.
    /// </summary>
    public void DrawBezier(Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4) {
      if (pen == null) { throw new ArgumentNullException(); }
      AffineMatrix curve;
      curve.Origin = pt2.ToPointV();
      curve.XAxis = pt3.ToPointV();
      curve.YAxis = pt4.ToPointV();
      _canvas.DrawLineWithStyle(ref pen._pen, pt1.ToPointV(), ref curve);
    }

    public void DrawBezier(Pen pen, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4) {
      if (pen == null) { throw new ArgumentNullException(); }
      AffineMatrix curve = new AffineMatrix();
      curve.Origin.X = x2;
      curve.Origin.Y = y2;
      curve.XAxis.X = x3;
      curve.XAxis.Y = y3;
      curve.YAxis.X = x4;
      curve.YAxis.Y = y4;
      _canvas.DrawLineWithStyle(ref pen._pen, new Point2D(x1, y1), ref curve);
    }

    public void DrawRectangle(Pen pen, RectangleF rect) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawRect(ref pen._pen, rect.ToRectV());
    }

    /// <summary>
    /// Despite the name, this overload strokes the rounded rectangle with the pen through DrawRect
    /// with a corner size.
    /// </summary>
    public void FillRoundRectangle(Pen pen, RectangleF rect, SizeF cornerRadius) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawRect(ref pen._pen, rect.ToRectV(), cornerRadius.ToSizeV());
    }

    public void DrawRectangle(Pen pen, double x, double y, double width, double height) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawRect(ref pen._pen, new RectangleD(x, y, width, height));
    }

    public void DrawEllipse(Pen pen, RectangleF rect) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawEllipse(ref pen._pen, rect.ToRectV());
    }

    public void DrawEllipse(Pen pen, double x, double y, double width, double height) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawEllipse(ref pen._pen, new RectangleD(x, y, width, height));
    }

    /// <summary>
    /// Angles are in degrees and sent as radians, as in FillPie.
    /// </summary>
    public void DrawArc(Pen pen, RectangleF rect, double startAngle, double sweepAngle) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawArc(ref pen._pen, rect.ToRectV(), MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
    }

    public void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawArc(ref pen._pen, new RectangleD(x, y, width, height), MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
    }

    public void DrawPie(Pen pen, RectangleF rect, double startAngle, double sweepAngle) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawPie(ref pen._pen, rect.ToRectV(), MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
    }

    public void DrawPie(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle) {
      if (pen == null) { throw new ArgumentNullException(); }
      _canvas.DrawPie(ref pen._pen, new RectangleD(x, y, width, height), MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
    }

    /// <summary>
    /// The count passed is the number of segments, one fewer than the points, so 5 points give
    /// offset 0 and count 4; tension defaults to 0.5.
    /// </summary>
    public void DrawCurve(Pen pen, PointF[] points) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 1) { throw new ArgumentException(); }
      _canvas.DrawCurve<PointF>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), 0, points.Length - 1 /* last one must be removed from count */, 0.5);
    }

    public void DrawCurve(Pen pen, PointF[] points, double tension) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 1) { throw new ArgumentException(); }
      _canvas.DrawCurve<PointF>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), 0, points.Length - 1 /* last one must be removed from count */, tension);
    }

    /// <summary>
    /// count is a segment count starting at offset, so offset + count must be a valid index: with 5
    /// points, offset 1 and count 3 pass (4 &lt; 5), while count 4 throws.
    /// </summary>
    public void DrawCurve(Pen pen, PointF[] points, int offset, int count) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (count <= 0 || points.Length <= (offset + count)) { throw new ArgumentException(); }
      _canvas.DrawCurve<PointF>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), offset, count, 0.5);
    }

    public void DrawCurve(Pen pen, PointF[] points, int offset, int count, double tension) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (count <= 0 || points.Length <= (offset + count)) { throw new ArgumentException(); }
      _canvas.DrawCurve<PointF>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), offset, count, tension);
    }

    public void DrawCurve(Pen pen, Point[] points) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 1) { throw new ArgumentException(); }
      _canvas.DrawCurve<Point>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), 0, points.Length - 1 /* last one must be removed from count */, 0.5);
    }

    public void DrawCurve(Pen pen, Point[] points, double tension) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 1) { throw new ArgumentException(); }
      _canvas.DrawCurve<Point>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), 0, points.Length - 1 /* last one must be removed from count */, tension);
    }

    public void DrawCurve(Pen pen, Point[] points, int offset, int count) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (count <= 0 || points.Length <= (offset + count)) { throw new ArgumentException(); }
      _canvas.DrawCurve<Point>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), offset, count, 0.5);
    }

    public void DrawCurve(Pen pen, Point[] points, int offset, int count, double tension) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (count <= 0 || points.Length <= (offset + count)) { throw new ArgumentException(); }
      _canvas.DrawCurve<Point>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), offset, count, tension);
    }

    /// <summary>
    /// A closed curve needs at least three points; it is sent to DrawSpline with tension 0.5.
    /// </summary>
    public void DrawClosedCurve(Pen pen, PointF[] points) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 2) { throw new ArgumentException(); }
      _canvas.DrawSpline<PointF>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), 0.5);
    }

    /// <summary>
    /// The tension goes to DrawSpline with the points; fillMode is not passed on.
    /// </summary>
    public void DrawClosedCurve(Pen pen, PointF[] points, double tension, FillMode fillMode) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 2) { throw new ArgumentException(); }
      _canvas.DrawSpline<PointF>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), tension);
    }

    public void DrawClosedCurve(Pen pen, Point[] points) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 2) { throw new ArgumentException(); }
      _canvas.DrawSpline<Point>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), 0.5);
    }

    public void DrawClosedCurve(Pen pen, Point[] points, double tension, FillMode fillMode) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 2) { throw new ArgumentException(); }
      _canvas.DrawSpline<Point>(ref pen._pen, GeometryAccessors.WrapCharRanges(points), tension);
    }

    /// <summary>
    /// At least two points are needed to form one line segment.
    /// </summary>
    public void DrawLines(Pen pen, PointF[] points) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 1) { throw new ArgumentException(); }
      _canvas.DrawPolyline<PointF>(ref pen._pen, GeometryAccessors.WrapCharRanges(points));
    }

    public void DrawLines(Pen pen, Point[] points) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 1) { throw new ArgumentException(); }
      _canvas.DrawPolyline<Point>(ref pen._pen, GeometryAccessors.WrapCharRanges(points));
    }

    /// <summary>
    /// As with DrawLines, two points are the minimum accepted here.
    /// </summary>
    public void DrawPolygon(Pen pen, PointF[] points) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 1) { throw new ArgumentException(); }
      _canvas.DrawPolygon<PointF>(ref pen._pen, GeometryAccessors.WrapCharRanges(points));
    }

    public void DrawPolygon(Pen pen, Point[] points) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 1) { throw new ArgumentException(); }
      _canvas.DrawPolygon<Point>(ref pen._pen, GeometryAccessors.WrapCharRanges(points));
    }

    /// <summary>
    /// The length must be 4, 7, 10 and so on: four points make the first segment and each further
    /// three make one more, because every segment begins at the last point of the one before.
    /// </summary>
    public void DrawBeziers(Pen pen, PointF[] points) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 3 || (points.Length % 3) != 1) { throw new ArgumentException(); }
      _canvas.DrawClosedCurve<PointF>(ref pen._pen, GeometryAccessors.WrapCharRanges(points));
    }

    public void DrawBeziers(Pen pen, Point[] points) {
      if (pen == null || points == null) { throw new ArgumentNullException(); }
      if (points.Length <= 3 || (points.Length % 3) != 1) { throw new ArgumentException(); }
      _canvas.DrawClosedCurve<Point>(ref pen._pen, GeometryAccessors.WrapCharRanges(points));
    }

    /// <summary>
    /// An empty array throws ArgumentException; the rectangles are sent together in one call.
    /// </summary>
    public void DrawRectangles(Pen pen, RectangleF[] rects) {
      if (pen == null || rects == null) { throw new ArgumentNullException(); }
      if (rects.Length == 0) { throw new ArgumentException(); }
      _canvas.DrawRectangles<RectangleF>(ref pen._pen, GeometryAccessors.WrapCharRanges(rects));
    }

    public void DrawRectangles(Pen pen, Rectangle[] rects) {
      if (pen == null || rects == null) { throw new ArgumentNullException(); }
      if (rects.Length == 0) { throw new ArgumentException(); }
      _canvas.DrawRectangles<Rectangle>(ref pen._pen, GeometryAccessors.WrapCharRanges(rects));
    }

    public void DrawPath(Pen pen, GraphicsPath path) {
      if (pen == null || path == null) { throw new ArgumentNullException(); }
      _canvas.DrawPath(ref pen._pen, ref path._path);
    }

    /// <summary>
    /// This overload passes a null pen and hands the format on without replacing a null one.
    /// </summary>
    public void DrawString(string text, Font font, Brush brush, RectangleF rect, StringFormat format) {
      _canvas.DrawString(text, ref font._font, brush._root, null, rect.ToRectV(), ref format._format);
    }

    /// <summary>
    /// A point is turned into a layout rectangle of infinite size, so the text has no box to wrap
    /// or clip to.
    /// </summary>
    public void DrawString(string text, Font font, Brush brush, PointF pt, StringFormat format) {
      DrawString(text, font, brush, new RectangleF(pt, SizeF.Infinite), format);
    }

    public void DrawString(string text, Font font, Brush brush, double x, double y, StringFormat format) {
      DrawString(text, font, brush, new PointF(x, y), format);
    }

    /// <summary>
    /// Uses a new default StringFormat when none is given.
    /// </summary>
    public void DrawString(string text, Font font, Brush brush, double x, double y) {
      DrawString(text, font, brush, new PointF(x, y), new StringFormat());
    }

    public void DrawString(string text, Font font, Brush brush, Pen pen, RectangleF rect, StringFormat format) {
      // Text can only be stroked with a solid-colour pen. A null pen is allowed and means no outline
      // is drawn.
      if (pen != null && pen.PenType != PenType.SolidColor) { throw NewPenException(pen, "pen"); }
      // Replaced with a default format here, so callers may pass null, unlike the overload without
      // a pen.
      if (format == null) { format = new StringFormat(); }
      _canvas.DrawString(text, ref font._font, brush == null ? null : brush._root, pen == null ? null : pen._pen, rect.ToRectV(), ref format._format);
    }

    public void DrawString(string text, Font font, Brush brush, Pen pen, PointF pt, StringFormat format) {
      DrawString(text, font, brush, pen, new RectangleF(pt, SizeF.Infinite), format);
    }

    public void DrawString(string text, Font font, Brush brush, Pen pen, double x, double y, StringFormat format) {
      DrawString(text, font, brush, pen, new RectangleF(new PointF(x, y), SizeF.Infinite), format);
    }

    /// <summary>
    /// Lays the text out along the path's handle; pen and format are checked as in the rectangle
    /// overload.
    /// </summary>
    public void DrawString(string text, Font font, Brush brush, Pen pen, GraphicsPath path, StringFormat format) {
      if (pen != null && pen.PenType != PenType.SolidColor) { throw NewPenException(pen, "pen"); }
      if (format == null) { format = new StringFormat(); }
      _canvas.DrawString(text, ref font._font, brush == null ? null : brush._root, pen == null ? null : pen._pen, path._path, ref format._format);
    }

    /// <summary>
    /// Each range the context returns is turned into rectangles and wrapped in its own Region,
    /// keeping the context's order; a null format throws before measuring.
    /// </summary>
    public Region[] MeasureCharacterRanges(string text, Font font, RectangleF rect, StringFormat format) {
      if (format == null) { throw new ArgumentNullException("format"); }
      var ranges = _canvas.MeasureCharacterRanges(text, ref font._font, rect.ToRectV(), ref format._format);
      var list = new List<Region>();
      foreach (var range in ranges) {
        list.Add(new Region(RectangleConverter2.ToRectangles(range)));
      }
      return list.ToArray();
    }

    /// <summary>
    /// Without a format, a new RenderState with its defaults reset is used for measuring.
    /// </summary>
    public SizeF MeasureString(string text, Font font) {
      RenderState sf = new RenderState();
      sf.ResetDefaults();
      return new SizeF(_canvas.MeasureString(text, ref font._font, ref sf));
    }

    public SizeF MeasureString(string text, Font font, StringFormat format) {
      return new SizeF(_canvas.MeasureString(text, ref font._font, ref format._format));
    }

    /// <summary>
    /// The image's physical size is treated as points and converted to the current page unit, using
    /// DpiX for width and DpiY for height.
    /// </summary>
    public void DrawImageUnscaled(Image image, PointF pt) {
      var native = image.PhysicalDimension;
      var width = UnitConversion.ConvertWithResolution(NativeGraphicsUnit.Point, _canvas.GetBrush(), DpiX, native.Width);
      var height = UnitConversion.ConvertWithResolution(NativeGraphicsUnit.Point, _canvas.GetBrush(), DpiY, native.Height);
      DrawImage(image, new RectangleF(pt.X, pt.Y, width, height));
    }

    public void DrawImageUnscaled(Image image, double x, double y) {
      DrawImageUnscaled(image, new PointF(x, y));
    }

    /// <summary>
    /// A NaN width or height means derive it, and an image with no frame data throws the exception
    /// from NewImageException.
    /// </summary>
    public void DrawImage(Image image, double x, double y, double width, double height) {
      if (image._image == null) { throw NewImageException(image, "image"); }
      // Frame size in points: 300 pixels at 150 dpi gives 300 * 72 / 150 = 144.
      var dpix = image._image.FrameWidth * (72d / image._image.HorizontalResolution);
      var dpiy = image._image.FrameHeight * (72d / image._image.VerticalResolution);
      if (double.IsNaN(width)) {
        if (double.IsNaN(height)) {
          width = UnitConversion.ConvertWithResolution(NativeGraphicsUnit.Point, _canvas.GetBrush(), DpiX, dpix);
          height = UnitConversion.ConvertWithResolution(NativeGraphicsUnit.Point, _canvas.GetBrush(), DpiY, dpiy);
        } else {
          // Only height given keeps the aspect ratio: a 144 by 72 point image drawn 50 high
          // becomes 100 wide.
          width = height * dpix / dpiy;
        }
      } else if (double.IsNaN(height)) {
        height = width * dpiy / dpix;
      }
      DrawImage(image, new RectangleF(x, y, width, height));
    }

    /// <summary>
    /// Each integer point is cast to PointF before the PointF overload runs.
    /// </summary>
    public void DrawImage(Image image, Point[] pts) {
      PointF[] ptf = new PointF[pts.Length];
      for (int i = 0; i < pts.Length; i++ ) { ptf[i] = (PointF)pts[i]; }
      DrawImage(image, ptf);
    }

    /// <summary>
    /// Three corners set the target: upper-left, upper-right and lower-left, and the fourth corner
    /// follows from them.
    /// </summary>
    public void DrawImage(Image image, RectangleF rect) {
      var pts = new PointF[3];
      pts[0] = new PointF(rect.Left, rect.Top);
      pts[1] = new PointF(rect.Right, rect.Top);
      pts[2] = new PointF(rect.Left, rect.Bottom);
      DrawImage(image, pts);
    }

    /// <summary>
    /// Only Bitmap images can be drawn; any other Image type throws the InvalidCastException from
    /// NewImageException.
    /// </summary>
    public void DrawImage(Image image, PointF[] pts) {
      if (image == null) {
        throw new NullReferenceException("image");
      }
      var bitmap = image as Bitmap;
      if (bitmap == null) { throw NewImageException(image, "image"); }
      AffineMatrix2 pt = default(AffineMatrix2);
      // Builds the transform that maps the unit square onto the given points; InitMatrix returns
      // an exception, not throwing it, so it is thrown here when not null.
      var ex = Matrix.InitMatrix(new RectangleD(0, 0, 1, 1), pts, "pts", ref pt);
      if (ex != null) { throw ex; }
      // The bitmap's unique ID and a callback that produces its image data are passed with the
      // transform, not the image data itself.
      _canvas.RunWithBuffer(bitmap.GetUniqueID(), () => bitmap.GetXImage(), ref pt);
    }
  }
}
