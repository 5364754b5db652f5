using System;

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
