/*
 * Drawing, clipping and transform operations of Graphics. Each operation converts public geometry
 * (RectangleF, PointF, angles in degrees, point arrays) into the Renderer's forms (ToRectV,
 * ToPointV, radians, ListAdapterFactory lists) and forwards a single call to the shared Renderer
 * context. Many overloads taking raw coordinates or integer points build the float form and
 * delegate to one overload, so argument checks live in one place for those families. Clip and
 * transform overloads switch on CombineMode or MatrixOrder and pick a different Renderer method
 * per case, throwing for modes not handled. All image drawing ends in three destination points
 * that define an affine mapping from the unit square.
 */
using System;
using System.Collections.Generic;
using ICollection = System.Collections.ICollection;
using Float = System.Nullable<double>;

namespace WebAlvetor.ImageGlue8
{
	public partial class Graphics
	{
		public void Flush()
		{
			// The internal overload below casts FlushIntention straight to FlushKind, so the two
			// enums must keep matching underlying values for the cast to pick the intended kind.
			Renderer.Flush(FlushKind.Flush);
		}

		internal void Flush(FlushIntention intention)
		{
			Renderer.Flush((FlushKind) intention);
		}

		public void TranslateClip(double dx, double dy)
		{
			Renderer.Translate(dx, dy);
		}

		public void ResetClip()
		{
			Renderer.ResetClip();
		}

		public void SetClip(RectangleF rect)
		{
			var r = rect.ToRectV();
			Renderer.SetClip(r);
		}

		public void SetClip(GraphicsPath path)
		{
			// The path's _path field is passed by reference, so the Renderer can read or replace
			// that field in place.
			Renderer.SetClip(ref path._path);
		}

		internal void SetClip(Graphics g)
		{
			// Reads the other Graphics' pixels into a handle with flag true, installs it as this
			// clip with flag true, then releases the handle. Release must come after SetClip so
			// the handle stays valid for the whole call.
			ResourceHandle rgn;
			g.Renderer.ReadPixels(out rgn, true);
			Renderer.SetClip(ref rgn,true);
			rgn.Release();
		}

		public void IntersectClip(RectangleF rect)
		{
			var r = rect.ToRectV();
			Renderer.IntersectClip(r);
		}

		public void IntersectClip(Region region)
		{
			Renderer.IntersectClip(ref region._region);
		}

		/// <exception cref="System.NotImplementedException">This API is not available.</exception>
		public void SetClip(RectangleF rect, CombineMode mode)
		{
			// Replace, Intersect and Union each convert the rectangle and call the matching
			// Renderer clip method. Xor, Exclude and Complement throw NotImplementedException, and
			// any value outside the enum throws InvalidEnumArgumentException.
			switch (mode)
			{
				case CombineMode.Replace:
					var r1 = rect.ToRectV();
					Renderer.SetClip(r1);
					break;

				case CombineMode.Intersect:
					var r2 = rect.ToRectV();
					Renderer.IntersectClip(r2);
					break;

				case CombineMode.Union:
					var r3 = rect.ToRectV();
					Renderer.UnionClip(r3);
					break;

				case CombineMode.Xor:
					throw new NotImplementedException();
				case CombineMode.Exclude:
					throw new NotImplementedException();
				case CombineMode.Complement:
					throw new NotImplementedException();

				default:
					throw new System.ComponentModel.InvalidEnumArgumentException();
			}
		}

		/// <exception cref="System.NotImplementedException">This API is not available.</exception>
		public void SetClip(GraphicsPath path, CombineMode mode)
		{
			// Same case split as the rectangle overload, but the path's _path is passed by
			// reference and needs no conversion.
			switch (mode)
			{
				case CombineMode.Replace:
					Renderer.SetClip(ref path._path);
					break;

				case CombineMode.Intersect:
					Renderer.IntersectClip(ref path._path);
					break;

				case CombineMode.Union:
					Renderer.UnionClip(ref path._path);
					break;

				case CombineMode.Xor:
					throw new NotImplementedException();
				case CombineMode.Exclude:
					throw new NotImplementedException();
				case CombineMode.Complement:
					throw new NotImplementedException();

				default:
					throw new System.ComponentModel.InvalidEnumArgumentException();
			}
		}

		/// <exception cref="System.NotImplementedException">This API is not available.</exception>
		public void SetClip(Region region, CombineMode mode)
		{
			switch (mode)
			{
				case CombineMode.Replace:
					// Replace passes false as the second argument, the same flag the Clip property
					// setter uses; SetClip(Graphics) passes true instead.
					Renderer.SetClip(ref region._region, false);
					break;

				case CombineMode.Intersect:
					Renderer.IntersectClip(ref region._region);
					break;

				case CombineMode.Union:
					Renderer.UnionClip(ref region._region);
					break;

				case CombineMode.Xor:
					throw new NotImplementedException();
				case CombineMode.Exclude:
					throw new NotImplementedException();
				case CombineMode.Complement:
					throw new NotImplementedException();

				default:
					throw new System.ComponentModel.InvalidEnumArgumentException();
			}
		}


		public void ResetTransform()
		{
			Renderer.Restore();
		}

		public void TranslateTransform(double dx, double dy)
		{
			// Identical to the Prepend case of the overload below, so the one-argument translate,
			// scale, rotate and multiply forms all behave as MatrixOrder.Prepend.
			Renderer.MoveTo2(dx, dy);
		}

		public void TranslateTransform(double dx, double dy, MatrixOrder order)
		{
			// Prepend and Append reach two different Renderer methods (MoveTo2, LineTo2); any
			// other MatrixOrder value throws InvalidEnumArgumentException.
			switch (order)
			{
				case MatrixOrder.Prepend:
					Renderer.MoveTo2(dx, dy);
					break;

				case MatrixOrder.Append:
					Renderer.LineTo2(dx, dy);
					break;

				default:
					throw new System.ComponentModel.InvalidEnumArgumentException();
			}
		}

		public void ScaleTransform(double sx, double sy)
		{
			// sx and sy go to the Renderer unchanged, with no check for zero or negative factors.
			Renderer.CurveTo(sx, sy);
		}

		public void ScaleTransform(double sx, double sy, MatrixOrder order)
		{
			switch (order)
			{
				case MatrixOrder.Prepend:
					Renderer.CurveTo(sx, sy);
					break;

				case MatrixOrder.Append:
					Renderer.ArcTo(sx, sy);
					break;

				default:
					throw new System.ComponentModel.InvalidEnumArgumentException();
			}
		}

		public void RotateTransform(double angle)
		{
			// The angle arrives in degrees and is converted to radians before reaching the
			// Renderer; for example 90 becomes about 1.5708.
			Renderer.ScaleBy(MathUtil.DegreesToRadians(angle));
		}

		public void RotateTransform(double angle, MatrixOrder order)
		{
			switch (order)
			{
				case MatrixOrder.Prepend:
					Renderer.ScaleBy(MathUtil.DegreesToRadians(angle));
					break;

				case MatrixOrder.Append:
					Renderer.RotateBy(MathUtil.DegreesToRadians(angle));
					break;

				default:
					throw new System.ComponentModel.InvalidEnumArgumentException();
			}
		}

		public void MultiplyTransform(Matrix matrix)
		{
			// The matrix's _data is passed by reference, so the Renderer works on that field
			// rather than on a value argument.
			Renderer.AppendPath(ref matrix._data);
		}

		public void MultiplyTransform(Matrix matrix, MatrixOrder order)
		{
			switch (order)
			{
				case MatrixOrder.Prepend:
					Renderer.AppendPath(ref matrix._data);
					break;

				case MatrixOrder.Append:
					Renderer.StrokePath(ref matrix._data);
					break;

				default:
					throw new System.ComponentModel.InvalidEnumArgumentException();
			}
		}

		/// <summary>
		/// Builds the exception but does not throw it; callers write "throw
		/// NewBrushException(...)". A null brush yields ArgumentNullException naming paramName; a
		/// non-null brush yields InvalidCastException for an unsupported type.
		/// </summary>
		private static Exception NewBrushException(Brush brush, string paramName)
		{
			if (brush==null) return new ArgumentNullException(paramName);
			return new System.InvalidCastException("Specified Brush's Type is not supported.");
		}

		private static Exception NewPenException(Pen pen, string paramName)
		{
			if (pen==null) return new ArgumentNullException(paramName);
			return new System.InvalidCastException("Specified Pen's Type is not supported.");
		}

		private static Exception NewImageException(Image image, string paramName)
		{
			if (image==null) return new ArgumentNullException(paramName);
			return new System.InvalidCastException("Specified Image's Type is not supported.");
		}

		public void Clear(Color color)
		{
			// The color's internal _color field is handed by reference to Renderer.SetMatrix.
			Renderer.SetMatrix(ref color._color);
		}

		public void FillRoundRectangle(Brush brush, RectangleF rect, SizeF cornerRadius)
		{
			// The corner radius goes through ToSizeV as a third FillRect argument; the plain
			// FillRectangle uses the two-argument FillRect. As in the other fill methods,
			// brush._root is read with no null check, so a null brush raises
			// NullReferenceException.
			var r = rect.ToRectV();
			Renderer.FillRect(brush._root, r, cornerRadius.ToSizeV());
		}

		public void FillRectangle(Brush brush, RectangleF rect)
		{
			var r = rect.ToRectV();
			Renderer.FillRect(brush._root, r);
		}

		public void FillRectangle(Brush brush, double x, double y, double width, double height)
		{
			// Coordinates are packed into a RectangleF so the single RectangleF overload does the
			// conversion and the Renderer call.
			FillRectangle(brush,new RectangleF(x, y, width, height));
		}

		public void FillPolygon(Brush brush, PointF[] pts)
		{
			FillPolygon(brush, pts, FillMode.Alternate);
		}

		/// <exception cref="System.ArgumentNullException">Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void FillPolygon(Brush brush, PointF[] pts, FillMode mode)
		{
			// A polygon needs at least two points, so an empty or one-point array throws
			// ArgumentException. FillMode is cast straight to FillRule2, so the two enums must
			// share underlying values; the shorter overloads default to Alternate.
			if (pts==null) throw new ArgumentNullException();
			if (pts.Length<=1) throw new ArgumentException();
			Renderer.FillPolygon(brush._root, ListAdapterFactory.CreateList(pts), (FillRule2) mode);
		}

		public void FillPolygon(Brush brush, Point[] pts)
		{
			FillPolygon(brush, pts, FillMode.Alternate);
		}

		public void FillPolygon(Brush brush, Point[] pts, FillMode mode)
		{
			// Integer points are turned into PointF with PointF.FromArray, and the PointF overload
			// then applies the null and length checks.
			FillPolygon(brush, PointF.FromArray(pts), mode);
		}

		public void FillEllipse(Brush brush, RectangleF rect)
		{
			var r = rect.ToRectV();
			Renderer.FillEllipse(brush._root, r);
		}

		public void FillEllipse(Brush brush, double x, double y, double width, double height)
		{
			FillEllipse(brush, new RectangleF(x, y, width, height));
		}

		public void FillPie(Brush brush, RectangleF rect, double startAngle, double sweepAngle)
		{
			var r = rect.ToRectV();
			Renderer.FillPie(brush._root, r, MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
		}

		public void FillPie(Brush brush, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			FillPie(brush, new RectangleF(x, y, width, height), startAngle, sweepAngle);
		}

		public void FillClosedCurve(Brush brush, PointF[] points)
		{
			// Every shorter FillClosedCurve overload supplies tension 0.5 and, where missing,
			// FillMode.Alternate.
			FillClosedCurve(brush, points, FillMode.Alternate, 0.5);
		}

		public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode)
		{
			FillClosedCurve(brush, points, mode, 0.5);
		}

		/// <exception cref="System.ArgumentNullException">Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode, double tension)
		{
			if (points==null) throw new ArgumentNullException();
			// A closed curve needs at least three points: Length <= 2 throws ArgumentException.
			// Tension is forwarded unchanged to FillPolygonScaled.
			if (points.Length<=2) throw new ArgumentException();
			Renderer.FillPolygonScaled(brush._root, ListAdapterFactory.CreateList(points), (FillRule2) mode, tension);
		}

		public void FillClosedCurve(Brush brush, Point[] points)
		{
			FillClosedCurve(brush, points, FillMode.Alternate, 0.5);
		}

		public void FillClosedCurve(Brush brush, Point[] points, FillMode mode)
		{
			FillClosedCurve(brush, points, mode, 0.5);
		}

		public void FillClosedCurve(Brush brush, Point[] points, FillMode mode, double tension)
		{
			FillClosedCurve(brush, PointF.FromArray(points), mode, tension);
		}

		public void FillPath(Brush brush, GraphicsPath path)
		{
			// Brush and path are both dereferenced here without a null check.
			Renderer.FillPath(brush._root, ref path._path);
		}

		public void FillRegion(Brush brush, Region region)
		{
			Renderer.FillRegion(brush._root, ref region._region);
		}

		public void DrawLine(Pen pen, PointF pt1, PointF pt2)
		{
			// Pen is checked first because pen._pen is passed by reference and would otherwise
			// fail on access.
			if (pen==null) throw new ArgumentNullException();
			Renderer.DrawLine(ref pen._pen, pt1.ToPointV(), pt2.ToPointV());
		}

		/// <exception cref="System.ArgumentNullException">Specified Pen is null.</exception>
		public void DrawLine(Pen pen, double x1, double y1, double x2,double y2)
		{
			if (pen==null) throw new ArgumentNullException();
			Renderer.DrawLine(ref pen._pen, new Point2D(x1, y1), new Point2D(x2, y2));
		}

		/// <exception cref="System.ArgumentNullException">Specified Pen is null.</exception>
		public void DrawBezier(Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
		{
			if (pen==null) throw new ArgumentNullException();
			// The three later control points are stored in an AffineMatrix's Origin, XAxis and
			// YAxis, and pt1 goes separately as the start. For example, (0,0),(1,2),(3,2),(4,0)
			// gives Origin (1,2), XAxis (3,2) and YAxis (4,0).
			AffineMatrix bz;
			bz.Origin = pt2.ToPointV();
			bz.XAxis = pt3.ToPointV();
			bz.YAxis = pt4.ToPointV();
			Renderer.DrawLineWithStyle(ref pen._pen, pt1.ToPointV(), ref bz);
		}

		/// <exception cref="System.ArgumentNullException">Specified Pen is null.</exception>
		public void DrawBezier(Pen pen, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			if (pen==null) throw new ArgumentNullException();
			// Starts from default so every field is zero before the six coordinates are written
			// one by one into the same slots as the PointF overload.
			AffineMatrix bz = default(AffineMatrix);
			bz.Origin.X = x2;
			bz.Origin.Y = y2;
			bz.XAxis.X = x3;
			bz.XAxis.Y = y3;
			bz.YAxis.X = x4;
			bz.YAxis.Y = y4;
			Renderer.DrawLineWithStyle(ref pen._pen, new Point2D(x1, y1), ref bz);
		}

		/// <exception cref="System.ArgumentNullException">Specified Pen is null.</exception>
		public void DrawRectangle(Pen pen, RectangleF rect)
		{
			if (pen==null) throw new ArgumentNullException();
			var r = rect.ToRectV();
			Renderer.DrawRect(ref pen._pen, r);
		}

		/// <summary>
		/// Takes a Pen and strokes the rounded outline through the three-argument DrawRect, while
		/// the Brush overload of this name fills through FillRect.
		/// </summary>
		public void FillRoundRectangle(Pen pen, RectangleF rect, SizeF cornerRadius)
		{
			if (pen==null) throw new ArgumentNullException();
			var r = rect.ToRectV();
			Renderer.DrawRect(ref pen._pen, r, cornerRadius.ToSizeV());
		}

		public void DrawRectangle(Pen pen, double x, double y, double width, double height)
		{
			if (pen==null) throw new ArgumentNullException();
			// Builds a RectangleD directly from the coordinates instead of going through
			// RectangleF.ToRectV.
			var r = new RectangleD(x, y, width, height);
			Renderer.DrawRect(ref pen._pen, r);
		}

		public void DrawEllipse(Pen pen, RectangleF rect)
		{
			if (pen==null) throw new ArgumentNullException();
			var r = rect.ToRectV();
			Renderer.DrawEllipse(ref pen._pen, r);
		}

		public void DrawEllipse(Pen pen, double x, double y, double width, double height)
		{
			if (pen==null) throw new ArgumentNullException();
			var r = new RectangleD(x, y, width, height);
			Renderer.DrawEllipse(ref pen._pen, r);
		}

		public void DrawArc(Pen pen, RectangleF rect, double startAngle, double sweepAngle)
		{
			if (pen==null) throw new ArgumentNullException();
			var r = rect.ToRectV();
			// Both angles go from degrees to radians; for example, start 0 and sweep 180 become 0
			// and about 3.1416.
			Renderer.DrawArc(ref pen._pen, r, MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
		}

		public void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			if (pen==null) throw new ArgumentNullException();
			var r = new RectangleD(x, y, width, height);
			Renderer.DrawArc(ref pen._pen, r, MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
		}

		public void DrawPie(Pen pen, RectangleF rect, double startAngle, double sweepAngle)
		{
			if (pen==null) throw new ArgumentNullException();
			var r = rect.ToRectV();
			Renderer.DrawPie(ref pen._pen, r, MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
		}

		public void DrawPie(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			if (pen==null) throw new ArgumentNullException();
			var r = new RectangleD(x, y, width, height);
			Renderer.DrawPie(ref pen._pen, r, MathUtil.DegreesToRadians(startAngle), MathUtil.DegreesToRadians(sweepAngle));
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points</exception>
		public void DrawCurve(Pen pen, PointF[] points)
		{
			// Needs at least two points. The whole array is drawn as offset 0 and count Length-1
			// with the default tension 0.5; for example, 5 points give offset 0 and count 4.
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Renderer.DrawCurve(ref pen._pen, ListAdapterFactory.CreateList(points), 0, points.Length-1, 0.5);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawCurve(Pen pen, PointF[] points, double tension)
		{
			if (pen == null || points == null) throw new ArgumentNullException();
			if (points.Length <= 1) throw new ArgumentException();
			Renderer.DrawCurve(ref pen._pen, ListAdapterFactory.CreateList(points), 0, points.Length - 1, tension);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawCurve(Pen pen, PointF[] points, int offset, int count)
		{
			if (pen == null || points == null) throw new ArgumentNullException();
			// Count must be positive and offset+count must be strictly below Length, so the point
			// at index offset+count exists. For example, 6 points allow offset 2 with count 3
			// (2+3=5<6) but reject count 4.
			if (count<=0 || points.Length<=offset+count) throw new ArgumentException();
			Renderer.DrawCurve(ref pen._pen, ListAdapterFactory.CreateList(points), offset, count, 0.5);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawCurve(Pen pen, PointF[] points, int offset, int count, double tension)
		{
			if (pen == null || points == null) throw new ArgumentNullException();
			if (count <= 0 || points.Length <= offset + count) throw new ArgumentException();
			Renderer.DrawCurve(ref pen._pen, ListAdapterFactory.CreateList(points), offset, count, tension);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawCurve(Pen pen, Point[] points)
		{
			if (pen == null || points == null) throw new ArgumentNullException();
			if (points.Length <= 1) throw new ArgumentException();
			// Integer points are adapted directly by ListAdapterFactory, with no PointF conversion
			// as in FillPolygon.
			Renderer.DrawCurve(ref pen._pen, ListAdapterFactory.CreateList(points), 0, points.Length - 1, 0.5);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawCurve(Pen pen, Point[] points, double tension)
		{
			if (pen == null || points == null) throw new ArgumentNullException();
			if (points.Length <= 1) throw new ArgumentException();
			Renderer.DrawCurve(ref pen._pen, ListAdapterFactory.CreateList(points), 0, points.Length - 1, tension);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawCurve(Pen pen, Point[] points, int offset, int count)
		{
			if (pen == null || points == null) throw new ArgumentNullException();
			if (count <= 0 || points.Length <= offset + count) throw new ArgumentException();
			Renderer.DrawCurve(ref pen._pen, ListAdapterFactory.CreateList(points), offset, count, 0.5);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawCurve(Pen pen, Point[] points, int offset, int count, double tension)
		{
			if (pen == null || points == null) throw new ArgumentNullException();
			if (count <= 0 || points.Length <= offset + count) throw new ArgumentException();
			Renderer.DrawCurve(ref pen._pen, ListAdapterFactory.CreateList(points), offset, count, tension);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawClosedCurve(Pen pen, PointF[] points)
		{
			if (pen ==null || points == null) throw new ArgumentNullException();
			if (points.Length <= 2) throw new ArgumentException();
			// Closed curves need at least three points and go to DrawSpline with tension 0.5.
			Renderer.DrawSpline(ref pen._pen, ListAdapterFactory.CreateList(points), 0.5);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawClosedCurve(Pen pen, PointF[] points, double tension, FillMode fillMode)
		{
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=2) throw new ArgumentException();
			// Only the pen, points and tension reach DrawSpline.
			Renderer.DrawSpline(ref pen._pen, ListAdapterFactory.CreateList(points), tension);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawClosedCurve(Pen pen, Point[] points)
		{
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=2) throw new ArgumentException();
			Renderer.DrawSpline(ref pen._pen, ListAdapterFactory.CreateList(points), 0.5);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawClosedCurve(Pen pen, Point[] points, double tension, FillMode fillMode)
		{
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=2) throw new ArgumentException();
			Renderer.DrawSpline(ref pen._pen, ListAdapterFactory.CreateList(points), tension);
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawLines(Pen pen, PointF[] points)
		{
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			// Two points is the minimum for a polyline; Length <= 1 throws ArgumentException.
			Renderer.DrawPolyline(ref pen._pen, ListAdapterFactory.CreateList(points));
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawLines(Pen pen, Point[] points)
		{
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Renderer.DrawPolyline(ref pen._pen, ListAdapterFactory.CreateList(points));
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawPolygon(Pen pen, PointF[] points)
		{
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Renderer.DrawPolygon(ref pen._pen, ListAdapterFactory.CreateList(points));
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawPolygon(Pen pen, Point[] points)
		{
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=1) throw new ArgumentException();
			Renderer.DrawPolygon(ref pen._pen, ListAdapterFactory.CreateList(points));
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawBeziers(Pen pen, PointF[] points)
		{
			if (pen==null || points==null) throw new ArgumentNullException();
			// The count must be 3n+1 with n >= 1: a start point plus three points per segment. For
			// example, 4 and 7 pass, 5 fails because 5%3 is 2, and 1 fails the Length <= 3 test
			// even though 1%3 is 1.
			if (points.Length<=3 || (points.Length%3)!=1) throw new ArgumentException();
			Renderer.DrawClosedCurve(ref pen._pen, ListAdapterFactory.CreateList(points));
		}

		/// <exception cref="System.ArgumentNullException">Pen is null or Point array is null.</exception>
		/// <exception cref="System.ArgumentException">Point array has too few points.</exception>
		public void DrawBeziers(Pen pen, Point[] points)
		{
			if (pen==null || points==null) throw new ArgumentNullException();
			if (points.Length<=3 || (points.Length%3)!=1) throw new ArgumentException();
			Renderer.DrawClosedCurve(ref pen._pen, ListAdapterFactory.CreateList(points));
		}

		public void DrawRectangles(Pen pen, RectangleF[] rects)
		{
			if (pen==null || rects==null) throw new ArgumentNullException();
			// An empty array is rejected with ArgumentException, separately from the null check.
			if (rects.Length==0) throw new ArgumentException();
			Renderer.DrawRectangles(ref pen._pen, ListAdapterFactory.CreateList(rects));
		}

		/// <exception cref="System.ArgumentNullException">Specified Pen is null.</exception>
		public void DrawRectangles(Pen pen, Rectangle[] rects)
		{
			if (pen==null || rects==null) throw new ArgumentNullException();
			if (rects.Length==0) throw new ArgumentException();
			Renderer.DrawRectangles(ref pen._pen, ListAdapterFactory.CreateList(rects));
		}

		public void DrawPath(Pen pen, GraphicsPath path)
		{
			if (pen == null || path == null) throw new ArgumentNullException();
			Renderer.DrawPath(ref pen._pen, ref path._path);
		}

		public void DrawString(string text,Font font,Brush brush,RectangleF rect,StringFormat format)
		{
			var x = rect.ToRectV();
			// The text is filled with brush._root, and null is passed for the outline pen. Neither
			// brush nor format is checked, so a null in either fails on field access.
			Renderer.DrawString(text, ref font._font, brush._root, null, in x, ref format._format);
		}

		public void DrawString(string text, Font font, Brush brush, PointF pt, StringFormat format)
		{
			// A point position becomes a rectangle anchored at pt with SizeF.Infinite as its size.
			DrawString(text,font,brush,new RectangleF(pt,SizeF.Infinite),format);
		}

		public void DrawString(string text, Font font, Brush brush, double x, double y, StringFormat format)
		{
			DrawString(text,font,brush,new PointF(x,y),format);
		}

		public void DrawString(string text, Font font, Brush brush, double x, double y)
		{
			// A fresh default StringFormat is created on each call when none is given.
			DrawString(text,font,brush,new PointF(x,y),new StringFormat());
		}

		public void DrawString(string text, Font font, Brush brush, Pen pen, RectangleF rect, StringFormat format)
		{
			// Only solid-color pens may outline text; other pen types get InvalidCastException
			// from NewPenException. Brush and pen may each be null and are passed on as null, and
			// a null format is replaced by a default StringFormat.
			if (pen!=null && pen.PenType!=PenType.SolidColor) throw NewPenException(pen,nameof(pen));
			if (format==null) format=new StringFormat();
			var x = rect.ToRectV();
			Renderer.DrawString(text, ref font._font, brush!=null?brush._root:null, pen!=null?pen._pen: null, in x, ref format._format);
		}

		public void DrawString(string text, Font font, Brush brush, Pen pen, PointF pt, StringFormat format)
		{
			DrawString(text, font, brush, pen, new RectangleF(pt, SizeF.Infinite), format);
		}

		public void DrawString(string text, Font font, Brush brush, Pen pen, double x, double y, StringFormat format)
		{
			DrawString(text, font, brush, pen, new RectangleF(new PointF(x, y), SizeF.Infinite), format);
		}

		public void DrawString(string text, Font font, Brush brush, Pen pen, GraphicsPath path, StringFormat format)
		{
			if (pen!=null && pen.PenType!=PenType.SolidColor) throw NewPenException(pen,nameof(pen));
			if (format==null) format=new StringFormat();
			// Same checks as the rectangle overload, but the text is laid out against path._path;
			// path itself is not null-checked.
			Renderer.DrawString(text, ref font._font, brush!=null?brush._root:null, pen!=null?pen._pen: null, path._path, ref format._format);
		}

		/// <exception cref="System.ArgumentNullException"><i>format</i> is null.</exception>
		public Region[] MeasureCharacterRanges(string text, Font font, RectangleF rect, StringFormat format)
		{
			// Each inner list of rectangles returned by the Renderer becomes one Region, and the
			// array keeps the Renderer's order.
			if (format==null) throw new ArgumentNullException(nameof(format));
			var x = rect.ToRectV();
			List<List<RectangleD>> list = Renderer.MeasureCharacterRanges(text, ref font._font, in x, ref format._format);
			List<Region> list2 = new List<Region>();
			foreach (List<RectangleD> item in list)
			{
				list2.Add(new Region(RectangleConverter.ToRectangles(item)));
			}

			return list2.ToArray();
		}

		public SizeF MeasureString(string text, Font font)
		{
			RenderState wo;
			// Without a StringFormat, a zeroed RenderState has ResetDefaults applied and is passed
			// by reference in the format's place.
			wo = default(RenderState);
			wo.ResetDefaults();
			return new SizeF(Renderer.MeasureString(text, ref font._font, ref wo));
		}

		public SizeF MeasureString(string text, Font font, StringFormat format)
		{
			return new SizeF(Renderer.MeasureString(text, ref font._font, ref format._format));
		}

		public void DrawImageUnscaled(Image image, PointF pt)
		{
			// The physical size is converted from points into the current page unit, with DpiX
			// (LineWidth) for the width and DpiY (MiterLimit) for the height. The resulting size
			// becomes the destination rectangle.
			var sz = image.PhysicalDimension;
			var w = UnitConversion.ConvertWithResolution(NativeGraphicsUnit.Point, Renderer.GetBrush(), Renderer.LineWidth(), sz.Width);
			var h = UnitConversion.ConvertWithResolution(NativeGraphicsUnit.Point, Renderer.GetBrush(), Renderer.MiterLimit(), sz.Height);
			DrawImage(image, new RectangleF(pt.X, pt.Y, w, h));
		}

		public void DrawImageUnscaled(Image image, double x, double y)
		{
			DrawImageUnscaled(image, new PointF(x, y));
		}

		public void DrawImage(Image image, double x, double y, double width, double height)
		{
			var xi = image._image;
			// Image was already dereferenced to read _image, so it is non-null here and
			// NewImageException returns InvalidCastException.
			if (xi==null) throw NewImageException(image,nameof(image));
			// Natural size in points is pixels times 72 over DPI; for example, 300 px at 150 DPI
			// gives 144 pt.
			var dw = xi.FrameWidth*(72d/xi.HorizontalResolution);
			var dh = xi.FrameHeight*(72d/xi.VerticalResolution);
			// NaN marks a missing dimension. If both are NaN, the natural size is converted to
			// page units. If one is NaN, it is derived from the other keeping the dw:dh ratio; for
			// example, dw 144, dh 72 and width 100 give height 50.
			if (double.IsNaN(width))
			{
				if (double.IsNaN(height))
				{
					width = UnitConversion.ConvertWithResolution(NativeGraphicsUnit.Point, Renderer.GetBrush(), Renderer.LineWidth(), dw);
					height = UnitConversion.ConvertWithResolution(NativeGraphicsUnit.Point, Renderer.GetBrush(), Renderer.MiterLimit(), dh);
				}
				else
				{
					width = height*dw/dh;
				}
			}
			else if (double.IsNaN(height))
			{
				height = width*dh/dw;
			}
			DrawImage(image, new RectangleF(x, y, width, height));
		}

		public void DrawImage(Image image, Point[] pts)
		{
			// Each Point is copied into a PointF through an implicit conversion before delegating.
			PointF[] array = new PointF[pts.Length];
			for (int i = 0; i < pts.Length; i++)
			{
				array[i] = pts[i];
			}

			DrawImage(image, array);
		}

		public void DrawImage(Image image, RectangleF rect)
		{
			// The rectangle becomes its top-left, top-right and bottom-left corners, and the
			// fourth corner follows from the parallelogram. For example, (10,20,30,40) gives
			// (10,20), (40,20) and (10,60).
			var pts = new PointF[3];
			pts[0] = new PointF(rect.Left, rect.Top);
			pts[1] = new PointF(rect.Right, rect.Top);
			pts[2] = new PointF(rect.Left, rect.Bottom);
			DrawImage(image, pts);
		}

		/// <exception cref="System.NullReferenceException">Specified Image is null.</exception>
		public void DrawImage(Image image, PointF[] pts)
		{
			// Only Bitmap is drawable: null throws NullReferenceException carrying the parameter
			// name, and other Image types throw InvalidCastException.
			if (image==null) throw new NullReferenceException(nameof(image));
			var bitmap = image as Bitmap;
			if (bitmap==null) throw NewImageException(image,nameof(image));
			AffineMatrix2 x = default(AffineMatrix2);
			// InitMatrix fills x with the mapping from the unit square to pts and returns an
			// exception instead of throwing it, so the caller must throw it before x is used.
			var ex = Matrix.InitMatrix(new RectangleD(0, 0, 1, 1),pts,nameof(pts),ref x);
			if (ex!=null) throw ex;
			// A delegate is passed rather than the image, so GetXImage runs only if and when the
			// Renderer invokes it; the bitmap's unique id travels with it.
			Renderer.RunWithBuffer(bitmap.GetUniqueID(),()=>bitmap.GetXImage(),ref x);
		}
	}
}
