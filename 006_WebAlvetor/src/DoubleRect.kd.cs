/// <summary>
/// Stores a rectangle as origin plus size in doubles and derives right and bottom edges from them.
/// Conversion to ElementBounds rounds each of x, y, width and height separately to the nearest
/// integer, using Math.Round's default to-even rule at midpoints.
/// </summary>
internal struct DoubleRect
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	public RectangleD Bounds;

	public DoubleRect(double x, double y, double width, double height)
	{
		Bounds = new RectangleD(x, y, width, height);
	}

	public DoubleRect(Point2D2 origin, DoublePoint2 size)
	{
		Bounds = new RectangleD(origin.GetX(), origin.GetY(), size.GetX(), size.GetY());
	}

	public double GetLeft()
	{
		return Bounds.X;
	}

	public double GetTop()
	{
		return Bounds.Y;
	}

	public double GetRight()
	{
		return Bounds.X + Bounds.Width;
	}

	public double GetBottom()
	{
		return Bounds.Y + Bounds.Height;
	}

	public double GetWidth()
	{
		return Bounds.Width;
	}

	public double GetHeight()
	{
		return Bounds.Height;
	}

	public bool Contains(Point2D2 point)
	{
		return Bounds.ContainsPoint((Point2D)point);
	}

	public static explicit operator ElementBounds(DoubleRect rect)
	{
		// The rounding is done per field, not per edge. With x 0.5 and width 0.5, both become 0,
		// so the converted right edge is 0 while GetRight() is 1.0.
		return new ElementBounds((int)System.Math.Round(rect.Bounds.X), (int)System.Math.Round(rect.Bounds.Y), (int)System.Math.Round(rect.Bounds.Width), (int)System.Math.Round(rect.Bounds.Height));
	}
}
