using System;

// Restored for the build: the three ways the linear-gradient brushes set this state up (LinearGradientBrush /
// GradientBrush3 constructors), written from their callers: the gradient axis is the unit axis (0,0)-(1,0) mapped
// through Transform (PageRenderer2 reads the end points so), the end colours are the two Anchors, Bounds the brush
// rectangle (read back as the brush's Rectangle). The three forms follow the System.Drawing LinearGradientBrush
// constructors these brushes reproduce (same parameter lists):
// - SetArc(point1, point2, colour1, colour2): the axis from point1 to point2 (x' = ScaleX x + ShearX y + OffsetX,
//   y' = ShearY x + ScaleY y + OffsetY: (1,0) lands on point2, the perpendicular keeps the length); Bounds = the
//   rectangle the two points span; false ("reports failure as false") when the points coincide.
// - SetFromOrientation(rect, colour1, colour2, mode): Horizontal left to right along the top edge, Vertical top to
//   bottom, ForwardDiagonal upper left to lower right, BackwardDiagonal upper right to lower left; an empty rectangle
//   or unknown mode gives the ArgumentException the caller throws (the other two forms throw it without detail).
// - SetFromRotation(rect, colour1, colour2, angle, isAngleScaling): the axis at the angle (radians, clockwise from the
//   x axis in the brushes' top-down space), scaled by the rectangle's width and height when isAngleScaling, spanning
//   the rectangle (from the corner projecting lowest on the axis to the one projecting highest); false for an empty
//   rectangle.
internal partial class ConnectorState
{
	public bool SetArc(Point2D start, Point2D end, ref ColorValue startColor, ref ColorValue endColor)
	{
		double dx = end.X - start.X;
		double dy = end.Y - start.Y;
		if (dx == 0d && dy == 0d)
		{
			return false;
		}
		Transform = new AffineMatrix2(dx, dy, -dy, dx, start.X, start.Y);
		Bounds = new RectangleD(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Abs(dx), Math.Abs(dy));
		Anchors = new ColorValue[] { startColor, endColor };
		return true;
	}

	public Exception SetFromOrientation(RectangleD rect, ref ColorValue startColor, ref ColorValue endColor, GradientMode mode)
	{
		if (!(rect.Width > 0d) || !(rect.Height > 0d))
		{
			return new ArgumentException();
		}
		double left = rect.X;
		double top = rect.Y;
		double right = rect.X + rect.Width;
		double bottom = rect.Y + rect.Height;
		Point2D start;
		Point2D end;
		switch (mode)
		{
			case GradientMode.Horizontal:
				start = new Point2D(left, top);
				end = new Point2D(right, top);
				break;
			case GradientMode.Vertical:
				start = new Point2D(left, top);
				end = new Point2D(left, bottom);
				break;
			case GradientMode.ForwardDiagonal:
				start = new Point2D(left, top);
				end = new Point2D(right, bottom);
				break;
			case GradientMode.BackwardDiagonal:
				start = new Point2D(right, top);
				end = new Point2D(left, bottom);
				break;
			default:
				return new ArgumentException();
		}
		SetArc(start, end, ref startColor, ref endColor);
		Bounds = rect;
		return null;
	}

	public bool SetFromRotation(RectangleD rect, ref ColorValue startColor, ref ColorValue endColor, double angle, bool isAngleScaling)
	{
		if (!(rect.Width > 0d) || !(rect.Height > 0d))
		{
			return false;
		}
		double ux = Math.Cos(angle);
		double uy = Math.Sin(angle);
		if (isAngleScaling)
		{
			ux *= rect.Width;
			uy *= rect.Height;
		}
		double length = Math.Sqrt(ux * ux + uy * uy);
		if (length == 0d)
		{
			return false;
		}
		ux /= length;
		uy /= length;
		double cx = rect.X + rect.Width / 2d;
		double cy = rect.Y + rect.Height / 2d;
		// Half the rectangle's extent along the axis: its corners project at most this far from the centre.
		double half = (Math.Abs(ux) * rect.Width + Math.Abs(uy) * rect.Height) / 2d;
		Point2D start = new Point2D(cx - ux * half, cy - uy * half);
		Point2D end = new Point2D(cx + ux * half, cy + uy * half);
		if (!SetArc(start, end, ref startColor, ref endColor))
		{
			return false;
		}
		Bounds = rect;
		return true;
	}
}
