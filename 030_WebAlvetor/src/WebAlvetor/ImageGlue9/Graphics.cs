/*
 * Wraps a renderer context built over the canvas of an image and exposes drawing, clipping,
 * transform, text and image calls on it. Each member converts its arguments and forwards to the
 * single Native context: RectangleF through ToRectV, PointF through ToPointV, point and rectangle
 * arrays through PointArrayConverter.Wrap, and angles in degrees through MathUtil.ToRadians. The
 * class keeps no drawing state of its own, so every property reads or writes the renderer
 * directly. An instance comes only from FromImage, is used for any number of calls, and is then
 * disposed, which disposes the context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue9
{
	/// <summary>
	/// Sealed so that no subclass can add state beside Native; every public member here is a thin
	/// forwarder, and argument checks, where present, run before the native call so that bad input
	/// fails without touching the renderer.
	/// </summary>
	public sealed class Graphics : IDisposable
	{
		/// <summary>
		/// Renderer context that every member forwards to; it is assigned once in the private
		/// constructor and kept out of the debugger's variable view.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IGraphicsContext<Surface> Native = null;
		/// <summary>
		/// Private, so FromImage is the only way in, and every instance therefore draws through a
		/// CanvasRenderer built over a canvas.
		/// </summary>
		private Graphics(Canvas2 canvas) {
			Native = new CanvasRenderer(canvas);
		}
		/// <summary>
		/// Builds the renderer over the canvas returned by image.ToCanvas; a null image fails on
		/// that call with NullReferenceException before any Graphics exists.
		/// </summary>
		public static Graphics FromImage(Image image) {
			return new Graphics(image.ToCanvas());
		}

		/// <summary>
		/// The null check only covers a context that was never assigned; a second Dispose call
		/// forwards a second Dispose to Native.
		/// </summary>
		public void Dispose() {
			if (Native!=null) Native.Dispose();
		}

		/// <summary>
		/// These properties store nothing here: each get and set goes straight to a Native
		/// accessor. Where enum values cross the boundary they are cast, so the public and native
		/// enums must keep matching numeric values.
		/// </summary>
		public double DpiX { get { return Native.GetLineWidth(); } }
		public double DpiY { get { return Native.GetMiterLimit(); } }
		public GraphicsUnit PageUnit { get { return (GraphicsUnit)Native.GetStrokePaint(); } set { Native.SetStrokePaint((NativeUnit)value); } }
		public double PageScale { get { return Native.GetAlpha(); } set { Native.SetAlpha(value); } }

		/// <summary>
		/// Each read builds a new RectangleF from the native result, so there is no cached copy to
		/// fall out of date.
		/// </summary>
		public RectangleF ClipBounds { get { return new RectangleF(Native.GetFillColor()); } }
		public RectangleF VisibleClipBounds { get { return new RectangleF(Native.GetStrokeColor()); } }
		public bool IsClipEmpty { get { return Native.GetAntialias(); } }
		public bool IsVisibleClipEmpty { get { return Native.GetDither(); } }

		/// <summary>
		/// The setters cast public enums to native ones without range checks, so an out-of-range
		/// value is passed on as its number.
		/// </summary>
		public InterpolationMode InterpolationMode { get { return (InterpolationMode)Native.GetBlendMode(); } set { Native.SetBlendMode((InterpolationKind)value); } }
		internal SmoothingKind SmoothingMode { get { return (SmoothingKind)Native.GetPattern(); } set { Native.SetPattern((NativeSmoothingValue)value); } }
		internal TextHintKind TextRenderingHint { get { return (TextHintKind)Native.GetSmoothing(); } set { Native.SetSmoothing((NativeTextHintValue)value); } }
		internal int TextContrast { get { return Native.TextContrast; } set { Native.TextContrast = value; } }
		internal CompositingKind CompositingQuality { get { return (CompositingKind)Native.CompositingQuality; } set { Native.CompositingQuality = (CompositingValue)value; } }

		/// <summary>
		/// The getter wraps the native matrix obtained by ref in a new Matrix; the setter passes
		/// value._m by ref, so assigning null throws NullReferenceException.
		/// </summary>
		public Matrix Transform { get { return new Matrix(ref Native.GetTransformMatrix()); } set { Native.SetTransformMatrix(ref value._m); } }
		/// <summary>
		/// The getter starts from an empty Region and lets GetClipBounds fill its _region through
		/// the out parameter; both accessors pass the false flag, while SetClip(Graphics) passes
		/// true.
		/// </summary>
		public Region Clip {
			get { Region ret = new Region(); Native.GetClipBounds(out ret._region, false); return ret; }
			set { Native.SetClipArea(ref value._region, false); }
		}

		/// <summary>
		/// The parameterless Flush uses the Auto intention; the internal overload casts FlushMode
		/// to the native enum, so the two must line up by value.
		/// </summary>
		public void Flush() { Native.Flush(global::FlushIntention.Auto); }
		internal void Flush(FlushMode intention) { Native.Flush((global::FlushIntention)intention); }
		public void TranslateClip(double dx, double dy) { Native.Translate(dx, dy); }
		public void ResetClip() { Native.ResetTransform(); }
		/// <summary>
		/// Forwards to the same native call as SetClip(rect, CombineMode.Replace).
		/// </summary>
		public void SetClip(RectangleF rect) { RectF bounds = rect.ToRectV(); Native.SetClip(ref bounds); }
		public void SetClip(GraphicsPath path) { Native.SetClipArea(ref path._path); }
		/// <summary>
		/// Copies another Graphics' clip: it is read into a temporary ClipState with the true flag,
		/// applied to this context with the same flag, and then the temporary is released with
		/// Free.
		/// </summary>
		internal void SetClip(Graphics g) {
			ClipState temp;
			g.Native.GetClipBounds(out temp, true);
			Native.SetClipArea(ref temp, true);
			temp.Free();
		}
		/// <summary>
		/// Forwards to the same native call as SetClip(rect, CombineMode.Intersect).
		/// </summary>
		public void IntersectClip(RectangleF rect) { RectF bounds = rect.ToRectV(); Native.IntersectClip(ref bounds); }
		public void IntersectClip(Region region) { Native.IntersectClipArea(ref region._region); }
		/// <summary>
		/// Only Replace, Intersect and Union reach the renderer. Xor, Exclude and Complement throw
		/// NotSupportedException, and a value outside the enum, such as (CombineMode)99, falls to
		/// default and throws InvalidEnumArgumentException. The rectangle is converted inside each
		/// supported case, so rejected modes convert nothing.
		/// </summary>
		public void SetClip(RectangleF rect, CombineMode mode) {
			RectF bounds;
			switch (mode) {
				case CombineMode.Replace: bounds = rect.ToRectV(); Native.SetClip(ref bounds); break;
				case CombineMode.Intersect: bounds = rect.ToRectV(); Native.IntersectClip(ref bounds); break;
				case CombineMode.Union: bounds = rect.ToRectV(); Native.UnionClip(ref bounds); break;
				case CombineMode.Xor: throw new NotSupportedException();
				case CombineMode.Exclude: throw new NotSupportedException();
				case CombineMode.Complement: throw new NotSupportedException();
				default: throw new InvalidEnumArgumentException();
			}
		}
		/// <summary>
		/// Same dispatch as the rectangle overload, applied to path._path; a null path throws
		/// NullReferenceException in the three supported cases, while the unsupported modes throw
		/// first.
		/// </summary>
		public void SetClip(GraphicsPath path, CombineMode mode) {
			switch (mode) {
				case CombineMode.Replace: Native.SetClipArea(ref path._path); break;
				case CombineMode.Intersect: Native.IntersectClipArea(ref path._path); break;
				case CombineMode.Union: Native.UnionClipArea(ref path._path); break;
				case CombineMode.Xor: throw new NotSupportedException();
				case CombineMode.Exclude: throw new NotSupportedException();
				case CombineMode.Complement: throw new NotSupportedException();
				default: throw new InvalidEnumArgumentException();
			}
		}
		/// <summary>
		/// Replace passes the false flag, as the Clip setter does, so SetClip(region,
		/// CombineMode.Replace) and assigning Clip forward the same call.
		/// </summary>
		public void SetClip(Region region, CombineMode mode) {
			switch (mode) {
				case CombineMode.Replace: Native.SetClipArea(ref region._region, false); break;
				case CombineMode.Intersect: Native.IntersectClipArea(ref region._region); break;
				case CombineMode.Union: Native.UnionClipArea(ref region._region); break;
				case CombineMode.Xor: throw new NotSupportedException();
				case CombineMode.Exclude: throw new NotSupportedException();
				case CombineMode.Complement: throw new NotSupportedException();
				default: throw new InvalidEnumArgumentException();
			}
		}
		public void ResetTransform() { Native.Save(); }
		public void TranslateTransform(double dx, double dy) { Native.Scale(dx, dy); }
		/// <summary>
		/// Only Prepend and Append are accepted; any other MatrixOrder value throws
		/// InvalidEnumArgumentException. The two-argument overload forwards the same native call as
		/// Prepend, and the scale, rotate and multiply overloads below follow the same pattern.
		/// </summary>
		public void TranslateTransform(double dx, double dy, MatrixOrder order) {
			switch (order) {
				case MatrixOrder.Prepend: Native.Scale(dx, dy); break;
				case MatrixOrder.Append: Native.Skew(dx, dy); break;
				default: throw new InvalidEnumArgumentException();
			}
		}
		public void ScaleTransform(double sx, double sy) { Native.MoveTo(sx, sy); }
		public void ScaleTransform(double sx, double sy, MatrixOrder order) {
			switch (order) {
				case MatrixOrder.Prepend: Native.MoveTo(sx, sy); break;
				case MatrixOrder.Append: Native.LineTo(sx, sy); break;
				default: throw new InvalidEnumArgumentException();
			}
		}
		/// <summary>
		/// The angle arrives in degrees and goes through MathUtil.ToRadians in every branch before
		/// reaching the renderer.
		/// </summary>
		public void RotateTransform(double angle) { Native.Rotate(MathUtil.ToRadians(angle)); }
		public void RotateTransform(double angle, MatrixOrder order) {
			switch (order) {
				case MatrixOrder.Prepend: Native.Rotate(MathUtil.ToRadians(angle)); break;
				case MatrixOrder.Append: Native.Flip(MathUtil.ToRadians(angle)); break;
				default: throw new InvalidEnumArgumentException();
			}
		}
		public void MultiplyTransform(Matrix matrix) { Native.ConcatTransform(ref matrix._m); }
		public void MultiplyTransform(Matrix matrix, MatrixOrder order) {
			switch (order) {
				case MatrixOrder.Prepend: Native.ConcatTransform(ref matrix._m); break;
				case MatrixOrder.Append: Native.SetTransform(ref matrix._m); break;
				default: throw new InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// These helpers return the exception instead of throwing it, and callers write throw on
		/// the result. A null argument gives ArgumentNullException naming paramName; any other
		/// value gives InvalidCastException with a fixed message.
		/// </summary>
		private static Exception NewBrushException(Brush brush, String paramName) {
			if (brush==null) return new ArgumentNullException(paramName);
			return new InvalidCastException("Brush must be SolidBrush or TextureBrush.");
		}
		private static Exception NewPenException(Pen pen, String paramName) {
			if (pen==null) return new ArgumentNullException(paramName);
			return new InvalidCastException("Pen must have pentype PenType.SolidColor.");
		}
		private static Exception NewImageException(Image image, String paramName) {
			if (image==null) return new ArgumentNullException(paramName);
			return new InvalidCastException("Image must be System.Drawing.Bitmap.");
		}

		/// <summary>
		/// The color's _color field is passed by ref, so the Color value is handed over as it is,
		/// with no conversion step here.
		/// </summary>
		public void Clear(Color color) { Native.ApplyClipRegion(ref color._color); }
		/// <summary>
		/// No fill method checks the brush, so a null brush throws NullReferenceException when
		/// _root is read. The corner size goes through ToSizeV next to the converted bounds.
		/// </summary>
		public void FillRoundRectangle(Brush brush, RectangleF rect, SizeF cornerRadius) { RectF bounds = rect.ToRectV(); Native.FillRect(brush._root, ref bounds, cornerRadius.ToSizeV()); }
		public void FillRectangle(Brush brush, RectangleF rect) { RectF bounds = rect.ToRectV(); Native.FillRect(brush._root, ref bounds); }
		/// <summary>
		/// The coordinate overloads build a RectangleF and delegate, so conversion to the native
		/// rectangle happens only in the RectangleF overloads.
		/// </summary>
		public void FillRectangle(Brush brush, double x, double y, double width, double height) { this.FillRectangle(brush, new RectangleF(x, y, width, height)); }
		public void FillPolygon(Brush brush, PointF[] pts) {
			FillPolygon(brush, pts, FillMode.Alternate);
		}
		/// <summary>
		/// At least two points are needed: a null array throws ArgumentNullException, and a length
		/// of 0 or 1 throws ArgumentException. FillMode is cast to PieceKind, so their numeric
		/// values must match; Alternate is what the shorter overloads pass.
		/// </summary>
		public void FillPolygon(Brush brush, PointF[] pts, FillMode mode) {
			if (pts==null) throw new ArgumentNullException();
			if (pts.Length<2) throw new ArgumentException();
			Native.FillPolygon<PointF>(brush._root, PointArrayConverter.Wrap(pts), (PieceKind)mode);
		}
		public void FillPolygon(Brush brush, Point[] pts) {
			FillPolygon(brush, pts, FillMode.Alternate);
		}
		/// <summary>
		/// Integer points are widened to a new PointF array with PointF.FromArray and then checked
		/// by the PointF overload.
		/// </summary>
		public void FillPolygon(Brush brush, Point[] pts, FillMode mode) {
			FillPolygon(brush, PointF.FromArray(pts), mode);
		}
		public void FillEllipse(Brush brush, RectangleF rect) { RectF bounds = rect.ToRectV(); Native.FillEllipse(brush._root, ref bounds); }
		public void FillEllipse(Brush brush, double x, double y, double width, double height) { this.FillEllipse(brush, new RectangleF(x, y, width, height)); }
		/// <summary>
		/// Both angles are converted from degrees to radians separately, so the sweep is relative
		/// to the start and is not an end angle.
		/// </summary>
		public void FillPie(Brush brush, RectangleF rect, double startAngle, double sweepAngle) { RectF bounds = rect.ToRectV(); Native.FillPie(brush._root, ref bounds, MathUtil.ToRadians(startAngle), MathUtil.ToRadians(sweepAngle)); }
		public void FillPie(Brush brush, double x, double y, double width, double height, double startAngle, double sweepAngle) { this.FillPie(brush, new RectangleF(x, y, width, height), startAngle, sweepAngle); }
		/// <summary>
		/// The shorter overloads fill in Alternate and a tension of 0.5.
		/// </summary>
		public void FillClosedCurve(Brush brush, PointF[] points) {
			FillClosedCurve(brush, points, FillMode.Alternate, 0.5);
		}
		public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode) {
			FillClosedCurve(brush, points, mode, 0.5);
		}
		/// <summary>
		/// Closed curves need at least three points: Length&lt;=2 throws, so 3 points pass and 2
		/// fail.
		/// </summary>
		public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode, double tension) {
			if (points==null) throw new ArgumentNullException();
			if (points.Length<=2) throw new ArgumentException();
			Native.FillCurve<PointF>(brush._root, PointArrayConverter.Wrap(points), (PieceKind)mode, tension);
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
		/// <summary>
		/// No null checks: a null brush, path or region throws NullReferenceException when its
		/// field is read.
		/// </summary>
		public void FillPath(Brush brush, GraphicsPath path) {Native.FillPath(brush._root, ref path._path); }
		public void FillRegion(Brush brush, Region region) { Native.FillRegion(brush._root, ref region._region); }

		/// <summary>
		/// Only the pen is checked; PointF values struct-copy, so they need no null check, and
		/// ToPointV converts each one to the native point.
		/// </summary>
		public void DrawLine(Pen pen, PointF pt1, PointF pt2) {
			if (pen==null) throw new ArgumentNullException();
			Native.DrawLine(ref pen._pen, pt1.ToPointV(), pt2.ToPointV());
		}
		public void DrawLine(Pen pen, double x1, double y1, double x2, double y2) {
			if (pen==null) throw new ArgumentNullException();
			Native.DrawLine(ref pen._pen, new global::Point(x1, y1), new global::Point(x2, y2));
		}
		/// <summary>
		/// The native call takes the start point on its own and the other three in a BezierPoints
		/// value: pt2 and pt3 become Control1 and Control2, and pt4 becomes End.
		/// </summary>
		public void DrawBezier(Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4) {
			if (pen==null) throw new ArgumentNullException();
			BezierPoints pts = new BezierPoints();
			pts.Control1 = pt2.ToPointV();
			pts.Control2 = pt3.ToPointV();
			pts.End = pt4.ToPointV();
			Native.DrawBezier(ref pen._pen, pt1.ToPointV(), ref pts);
		}
		/// <summary>
		/// Same layout as the PointF overload, filled one coordinate at a time, with the start
		/// point built from x1 and y1.
		/// </summary>
		public void DrawBezier(Pen pen, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4) {
			if (pen==null) throw new ArgumentNullException();
			BezierPoints pts = new BezierPoints();
			pts.Control1.X = x2;
			pts.Control1.Y = y2;
			pts.Control2.X = x3;
			pts.Control2.Y = y3;
			pts.End.X = x4;
			pts.End.Y = y4;
			Native.DrawBezier(ref pen._pen, new global::Point(x1, y1), ref pts);
		}
		public void DrawRectangle(Pen pen, RectangleF rect) {
			if (pen==null) throw new ArgumentNullException();
			RectF bounds = rect.ToRectV();
			Native.DrawRect(ref pen._pen, ref bounds);
		}
		/// <summary>
		/// Passes the pen to DrawRect together with cornerRadius converted by ToSizeV, the same
		/// size the brush overload hands to FillRect.
		/// </summary>
		public void FillRoundRectangle(Pen pen, RectangleF rect, SizeF cornerRadius) {
			if (pen==null) throw new ArgumentNullException();
			RectF bounds = rect.ToRectV();
			Native.DrawRect(ref pen._pen, ref bounds, cornerRadius.ToSizeV());
		}
		public void DrawRectangle(Pen pen, double x, double y, double width, double height) {
			if (pen==null) throw new ArgumentNullException();
			RectF bounds = new RectF(x, y, width, height);
			Native.DrawRect(ref pen._pen, ref bounds);
		}
		public void DrawEllipse(Pen pen, RectangleF rect) {
			if (pen==null) throw new ArgumentNullException();
			RectF bounds = rect.ToRectV();
			Native.DrawEllipse(ref pen._pen, ref bounds);
		}
		public void DrawEllipse(Pen pen, double x, double y, double width, double height) {
			if (pen==null) throw new ArgumentNullException();
			RectF bounds = new RectF(x, y, width, height);
			Native.DrawEllipse(ref pen._pen, ref bounds);
		}
		/// <summary>
		/// Angles are in degrees and are converted to radians for the renderer, as in the pie
		/// methods.
		/// </summary>
		public void DrawArc(Pen pen, RectangleF rect, double startAngle, double sweepAngle) {
			if (pen==null) throw new ArgumentNullException();
			RectF bounds = rect.ToRectV();
			Native.DrawArc(ref pen._pen, ref bounds, MathUtil.ToRadians(startAngle), MathUtil.ToRadians(sweepAngle));
		}
		public void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle) {
			if (pen==null) throw new ArgumentNullException();
			RectF bounds = new RectF(x, y, width, height);
			Native.DrawArc(ref pen._pen, ref bounds, MathUtil.ToRadians(startAngle), MathUtil.ToRadians(sweepAngle));
		}
		public void DrawPie(Pen pen, RectangleF rect, double startAngle, double sweepAngle) {
			if (pen==null) throw new ArgumentNullException();
			RectF bounds = rect.ToRectV();
			Native.DrawPie(ref pen._pen, ref bounds, MathUtil.ToRadians(startAngle), MathUtil.ToRadians(sweepAngle));
		}
		public void DrawPie(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle) {
			if (pen==null) throw new ArgumentNullException();
			RectF bounds = new RectF(x, y, width, height);
			Native.DrawPie(ref pen._pen, ref bounds, MathUtil.ToRadians(startAngle), MathUtil.ToRadians(sweepAngle));
		}
		/// <summary>
		/// At least two points are needed. Without an explicit range the call passes offset 0 and
		/// count Length-1, so 5 points give offset 0 and count 4, with a default tension of 0.5.
		/// </summary>
		public void DrawCurve(Pen pen, PointF[] points) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Native.DrawPolygon<PointF>(ref pen._pen, PointArrayConverter.Wrap(points), 0, points.Length-1, 0.5);
		}
		public void DrawCurve(Pen pen, PointF[] points, double tension) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Native.DrawPolygon<PointF>(ref pen._pen, PointArrayConverter.Wrap(points), 0, points.Length-1, tension);
		}
		/// <summary>
		/// With an explicit range the test is count&gt;0 and offset+count strictly below Length:
		/// for 5 points, offset 1 and count 3 pass (4&lt;5), while offset 1 and count 4 throw
		/// (5&lt;=5). Offset itself gets no separate range check here.
		/// </summary>
		public void DrawCurve(Pen pen, PointF[] points, int offset, int count) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (count<=0 || points.Length<=offset+count) throw new ArgumentException();
			Native.DrawPolygon<PointF>(ref pen._pen, PointArrayConverter.Wrap(points), offset, count, 0.5);
		}
		public void DrawCurve(Pen pen, PointF[] points, int offset, int count, double tension) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (count<=0 || points.Length<=offset+count) throw new ArgumentException();
			Native.DrawPolygon<PointF>(ref pen._pen, PointArrayConverter.Wrap(points), offset, count, tension);
		}
		public void DrawCurve(Pen pen, Point[] points) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Native.DrawPolygon<Point>(ref pen._pen, PointArrayConverter.Wrap(points), 0, points.Length-1, 0.5);
		}
		public void DrawCurve(Pen pen, Point[] points, double tension) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Native.DrawPolygon<Point>(ref pen._pen, PointArrayConverter.Wrap(points), 0, points.Length-1, tension);
		}
		public void DrawCurve(Pen pen, Point[] points, int offset, int count) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (count<=0 || points.Length<=offset+count) throw new ArgumentException();
			Native.DrawPolygon<Point>(ref pen._pen, PointArrayConverter.Wrap(points), offset, count, 0.5);
		}
		public void DrawCurve(Pen pen, Point[] points, int offset, int count, double tension) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (count<=0 || points.Length<=offset+count) throw new ArgumentException();
			Native.DrawPolygon<Point>(ref pen._pen, PointArrayConverter.Wrap(points), offset, count, tension);
		}
		/// <summary>
		/// Closed curves need three or more points, as in FillClosedCurve; the default tension is
		/// 0.5.
		/// </summary>
		public void DrawClosedCurve(Pen pen, PointF[] points) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=2) throw new ArgumentException();
			Native.DrawCurve<PointF>(ref pen._pen, PointArrayConverter.Wrap(points), 0.5);
		}
		public void DrawClosedCurve(Pen pen, PointF[] points, double tension, FillMode fillMode) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=2) throw new ArgumentException();
			Native.DrawCurve<PointF>(ref pen._pen, PointArrayConverter.Wrap(points), tension);
		}
		public void DrawClosedCurve(Pen pen, Point[] points) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=2) throw new ArgumentException();
			Native.DrawCurve<Point>(ref pen._pen, PointArrayConverter.Wrap(points), 0.5);
		}
		public void DrawClosedCurve(Pen pen, Point[] points, double tension, FillMode fillMode) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=2) throw new ArgumentException();
			Native.DrawCurve<Point>(ref pen._pen, PointArrayConverter.Wrap(points), tension);
		}
		/// <summary>
		/// Two or more points are required; the array is handed to the renderer through
		/// PointArrayConverter.Wrap with no copying loop here.
		/// </summary>
		public void DrawLines(Pen pen, PointF[] points) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Native.DrawClosedCurve<PointF>(ref pen._pen, PointArrayConverter.Wrap(points));
		}
		public void DrawLines(Pen pen, Point[] points) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Native.DrawClosedCurve<Point>(ref pen._pen, PointArrayConverter.Wrap(points));
		}
		public void DrawPolygon(Pen pen, PointF[] points) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Native.DrawLines<PointF>(ref pen._pen, PointArrayConverter.Wrap(points));
		}
		public void DrawPolygon(Pen pen, Point[] points) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Native.DrawLines<Point>(ref pen._pen, PointArrayConverter.Wrap(points));
		}
		/// <summary>
		/// The point count must be 3n+1 with n of at least 1: one start point, then three per
		/// segment. 4 and 7 pass; 3 fails Length&lt;=3, and 5 fails because 5%3 is 2.
		/// </summary>
		public void DrawBeziers(Pen pen, PointF[] points) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=3 || points.Length%3!=1) throw new ArgumentException();
			Native.DrawPolyline<PointF>(ref pen._pen, PointArrayConverter.Wrap(points));
		}
		public void DrawBeziers(Pen pen, Point[] points) {
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=3 || points.Length%3!=1) throw new ArgumentException();
			Native.DrawPolyline<Point>(ref pen._pen, PointArrayConverter.Wrap(points));
		}
		/// <summary>
		/// An empty array throws ArgumentException; RectangleF and Rectangle arrays both go through
		/// the generic Wrap.
		/// </summary>
		public void DrawRectangles(Pen pen, RectangleF[] rects) {
			if (pen==null || rects==null) throw new ArgumentNullException();
			if (rects.Length==0) throw new ArgumentException();
			Native.DrawRects<RectangleF>(ref pen._pen, PointArrayConverter.Wrap(rects));
		}
		public void DrawRectangles(Pen pen, Rectangle[] rects) {
			if (pen==null || rects==null) throw new ArgumentNullException();
			if (rects.Length==0) throw new ArgumentException();
			Native.DrawRects<Rectangle>(ref pen._pen, PointArrayConverter.Wrap(rects));
		}
		public void DrawPath(Pen pen, GraphicsPath path) {
			if (pen==null || path==null) throw new ArgumentNullException();
			Native.DrawPath(ref pen._pen, ref path._path);
		}
		/// <summary>
		/// This overload passes no pen (null) and checks nothing, so a null font, brush or format
		/// throws NullReferenceException when its field is read.
		/// </summary>
		public void DrawString(String text, Font font, Brush brush, RectangleF rect, StringFormat format) {
			RectF bounds = rect.ToRectV();
			Native.DrawString(text, ref font._font, brush._root, null, ref bounds, ref format._format);
		}
		/// <summary>
		/// A point becomes a layout rectangle at pt whose size is SizeF.Infinite, and drawing
		/// continues through the rectangle overload.
		/// </summary>
		public void DrawString(String text, Font font, Brush brush, PointF pt, StringFormat format) {
			DrawString(text, font, brush, new RectangleF(pt, SizeF.Infinite), format);
		}
		public void DrawString(String text, Font font, Brush brush, double x, double y, StringFormat format) {
			DrawString(text, font, brush, new PointF(x, y), format);
		}
		/// <summary>
		/// A new StringFormat is created for every call of this overload.
		/// </summary>
		public void DrawString(String text, Font font, Brush brush, double x, double y) {
			DrawString(text, font, brush, new PointF(x, y), new StringFormat());
		}
		/// <summary>
		/// Here brush and pen are both optional: a null brush passes null, a null pen passes a null
		/// NativePen?, and a null format is replaced by a new StringFormat. A non-null pen must be
		/// PenType.SolidColor, or the InvalidCastException from NewPenException is thrown. new
		/// NativePen? copies the pen struct, so the renderer gets a value and not the Pen.
		/// </summary>
		public void DrawString(String text, Font font, Brush brush, Pen pen, RectangleF rect, StringFormat format) {
			if (pen!=null && pen.PenType!=PenType.SolidColor) throw NewPenException(pen, "pen");
			if (format==null) format = new StringFormat();
			RectF bounds = rect.ToRectV();
			Native.DrawString(text, ref font._font, brush==null?null:brush._root, pen==null?null:new NativePen?(pen._pen), ref bounds, ref format._format);
		}
		public void DrawString(String text, Font font, Brush brush, Pen pen, PointF pt, StringFormat format) {
			DrawString(text, font, brush, pen, new RectangleF(pt, SizeF.Infinite), format);
		}
		public void DrawString(String text, Font font, Brush brush, Pen pen, double x, double y, StringFormat format) {
			DrawString(text, font, brush, pen, new RectangleF(new PointF(x, y), SizeF.Infinite), format);
		}
		/// <summary>
		/// Same pen, brush and format rules as the rectangle overload; path._path is passed by
		/// value instead of by ref, and a null path throws NullReferenceException.
		/// </summary>
		public void DrawString(String text, Font font, Brush brush, Pen pen, GraphicsPath path, StringFormat format) {
			if (pen!=null && pen.PenType!=PenType.SolidColor) throw NewPenException(pen, "pen");
			if (format==null) format = new StringFormat();
			Native.DrawStringOnPath<FontHandle>(text, ref font._font, brush==null?null:brush._root, pen==null?null:new NativePen?(pen._pen), path._path, ref format._format);
		}
		/// <summary>
		/// The format is required. Each inner list of rectangles from the renderer becomes one
		/// Region, in order, so the result has exactly one entry per inner list, and an empty outer
		/// list gives an empty array.
		/// </summary>
		public Region[] MeasureCharacterRanges(string text, Font font, RectangleF rect, StringFormat format) {
			if (format==null) throw new ArgumentNullException("format");
			RectF bounds = rect.ToRectV();
			List<List<RectF>> value = Native.MeasureCharacterRanges(text, ref font._font, ref bounds, ref format._format);
			List<Region> ret = new List<Region>();
			foreach (List<RectF> item in value) {
				ret.Add(new Region(RegionRects.ToRectangles(item)));
			}
			return ret.ToArray();
		}
		/// <summary>
		/// Without a format, a NativeStringLayout is created and SetDefaults runs on it before
		/// measuring; the overload that takes a format reads format._format, so a null format
		/// throws NullReferenceException.
		/// </summary>
		public SizeF MeasureString(String text, Font font) { NativeStringLayout layout = new NativeStringLayout(); layout.SetDefaults(); return new SizeF(Native.MeasureString(text, ref font._font, ref layout)); }
		public SizeF MeasureString(String text, Font font, StringFormat format) { return new SizeF(Native.MeasureString(text, ref font._font, ref format._format)); }
		/// <summary>
		/// The image's PhysicalDimension is passed to ImageScaling.ConvertUnits with
		/// NativeUnit.Point, the page unit and DpiX or DpiY (the same native getters those
		/// properties read), and the image is then drawn into a rectangle at pt.
		/// </summary>
		public void DrawImageUnscaled(Image image, PointF pt) {
			SizeF size = image.PhysicalDimension;
			double width = ImageScaling.ConvertUnits(NativeUnit.Point, Native.GetStrokePaint(), Native.GetLineWidth(), size.Width);
			double height = ImageScaling.ConvertUnits(NativeUnit.Point, Native.GetStrokePaint(), Native.GetMiterLimit(), size.Height);
			DrawImage(image, new RectangleF(pt.X,pt.Y,width,height));
		}
		public void DrawImageUnscaled(Image image, double x, double y) {
			DrawImageUnscaled(image, new PointF(x,y));
		}
		/// <summary>
		/// NaN in width or height means the size is worked out here. xDPI and yDPI are the image
		/// size in points, pixels times 72 over resolution: 300 px at 150 dpi gives 144. If both
		/// are NaN, both sizes are converted the way DrawImageUnscaled does it. If only one is NaN,
		/// it follows the aspect ratio: for 144 by 72 points with width 200, height = 200*72/144 =
		/// 100.
		/// </summary>
		public void DrawImage(Image image, double x, double y, double width, double height) {
			ImageHandle2 imagev = image._image;
			if (imagev==null) throw NewImageException(image, "image");
			double xDPI = imagev.PixelWidth * (72.0 / imagev.ResolutionX);
			double yDPI = imagev.PixelHeight * (72.0 / imagev.ResolutionY);
			if (double.IsNaN(width)) {
				if (double.IsNaN(height)) {
					width = ImageScaling.ConvertUnits(NativeUnit.Point, Native.GetStrokePaint(), Native.GetLineWidth(), xDPI);
					height = ImageScaling.ConvertUnits(NativeUnit.Point, Native.GetStrokePaint(), Native.GetMiterLimit(), yDPI);
				} else {
					width = height * xDPI / yDPI;
				}
			} else if (double.IsNaN(height)) {
				height = width * yDPI / xDPI;
			}
			DrawImage(image, new RectangleF(x, y, width, height));
		}
		/// <summary>
		/// Each Point is assigned into a new PointF array through the implicit Point to PointF
		/// conversion; a null pts throws NullReferenceException on Length.
		/// </summary>
		public void DrawImage(Image image, Point[] pts) {
			PointF[] transformed = new PointF[pts.Length];
			for (int loop=0;loop<pts.Length;loop++) transformed[loop] = pts[loop];
			DrawImage(image, transformed);
		}
		/// <summary>
		/// The rectangle becomes three points, top-left, top-right and bottom-left, which fix the
		/// parallelogram the image is mapped onto; the fourth corner follows from these three.
		/// </summary>
		public void DrawImage(Image image, RectangleF rect) {
			PointF[] transformed = new PointF[3];
			transformed[0] = new PointF(rect.Left, rect.Top);
			transformed[1] = new PointF(rect.Right, rect.Top);
			transformed[2] = new PointF(rect.Left, rect.Bottom);
			DrawImage(image, transformed);
		}
		/// <summary>
		/// Only Bitmap images are drawn; any other Image gets the InvalidCastException from
		/// NewImageException. InitMatrix builds the matrix that maps the unit square (0,0,1,1) onto
		/// pts and returns an error instead of throwing it, so the error is thrown here. The bitmap
		/// goes in as its unique ID plus a lambda, so GetXImage runs only when the renderer calls
		/// that lambda.
		/// </summary>
		public void DrawImage(Image image, PointF[] pts) {
			if (image==null) throw new NullReferenceException("image");
			Bitmap bitmap = image as Bitmap;
			if (bitmap==null) throw NewImageException(image, "image");
			global::Matrix matrix = default(global::Matrix); Exception error = Matrix.InitMatrix(new RectF(0,0,1,1), pts, "pts", ref matrix); if (error!=null) throw error;
			Native.RenderText(bitmap.GetUniqueID(), () => bitmap.GetXImage(), ref matrix);
		}
	}
}
