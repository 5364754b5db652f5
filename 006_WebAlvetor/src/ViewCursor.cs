#nullable disable
/// <summary>
/// Tracks the current point and the bounding box of everything drawn, alongside the path being
/// built.
/// </summary>
internal sealed class ViewCursor
{
	private double _x, _y;
	/// <summary>
	/// Stays null until the first segment, so an empty path reports no bounds rather than a zero
	/// box at the origin.
	/// </summary>
	private Rectangle2 _bounds;
	private PathBuilder _builder;

	public ViewCursor(TokenTable a, FlagValue b)
	{
		_builder = new PathBuilder(a, b);
	}

	/// <summary>
	/// Gets the path manager.
	/// </summary>
	public PathBuilder GetBuilder() => _builder;

	/// <summary>
	/// Gets the bounds of the path.
	/// </summary>
	public Rectangle2 GetPath() => _bounds;

	/// <summary>
	/// Clears the path and bounds.
	/// </summary>
	public void Reset()
	{
		// Resets the current point to the origin along with clearing bounds and path.
		_x = 0;
		_y = 0;
		_bounds = null;
		_builder.Clear();
	}

	private void ExtendBounds()
	{
		if (_bounds == null)
		{
			// The first point starts a zero-size box; for example a point at (3, 4) gives a box at
			// (3, 4) of size 0 by 0.
			_bounds = new Rectangle2(_x, _y, 0, 0);
		}
		else
		{
			_bounds.ExpandToInclude(_x, _y);
		}
	}

	private void ExtendBounds(Rectangle2 a)
	{
		// A null rectangle leaves the bounds unchanged.
		if (a == null)
		{
			return;
		}
		if (_bounds == null)
		{
			_bounds = new Rectangle2(a);
		}
		else
		{
			_bounds.ExpandToInclude(a);
		}
	}

	private void ExtendBounds(double a, double b, double c, double d)
	{
		if (_bounds == null)
		{
			_bounds = new Rectangle2(a, b, c, d);
		}
		else
		{
			_bounds.ExpandToIncludeRect(a, b, c, d);
		}
	}

	/// <summary>
	/// Close the path.
	/// </summary>
	public void Close()
	{
		ExtendBounds();
		_builder.EndPath();
	}

	/// <summary>
	/// Move to new position.
	/// </summary>
	public void MoveTo(IntPair p)
	{
		MoveTo(p.First, p.Second);
	}

	/// <summary>
	/// Move to new position.
	/// </summary>
	public void MoveTo(PointD a)
	{
		MoveTo(a.X, a.Y);
	}

	/// <summary>
	/// Move to new position.
	/// </summary>
	public void MoveTo(double a, double b)
	{
		// MoveTo calls the builder's LineTo and LineTo below calls the builder's MoveTo; the
		// bounds are not extended by a move, only the current point changes.
		_builder.LineTo(a, b);
		_x = a;
		_y = b;
	}

	/// <summary>
	/// Draw new line to position.
	/// </summary>
	public void LineTo(IntPair a)
	{
		LineTo(a.First, a.Second);
	}

	/// <summary>
	/// Draw new line to position.
	/// </summary>
	public void LineTo(PointD a)
	{
		LineTo(a.X, a.Y);
	}

	/// <summary>
	/// Draw new line to position.
	/// </summary>
	public void LineTo(double a, double b)
	{
		_builder.MoveTo(a, b);
		double x, y, c, d;
		// The box spans the old and new points; from (1, 5) to (4, 2) it has origin (1, 2) and
		// extent 3 by 3.
		Rectangle2.ComputeMinAndExtent(_x, _y, a, b, out x, out y, out c, out d);
		ExtendBounds(x, y, c, d);
		_x = a;
		_y = b;
	}

	/// <summary>
	/// Draw Bezier curve from current position.
	/// </summary>
	public void CurveTo(IntPair a, IntPair b, IntPair c)
	{
		CurveTo(a.First, a.Second, b.First, b.Second, c.First, c.Second);
	}

	/// <summary>
	/// Draw Bezier curve from current position.
	/// </summary>
	public void CurveTo(PointD a, PointD b, PointD c)
	{
		CurveTo(a.X, a.Y, b.X, b.Y, c.X, c.Y);
	}

	/// <summary>
	/// Draw Bezier curve from current position.
	/// </summary>
	public void CurveTo(double a, double b, double c, double d, double e, double f)
	{
		_builder.CurveTo(a, b, c, d, e, f);
		double x, z, y;
		// The x and y ranges are computed separately from the start point, both control points and
		// the end point, then joined into one box.
		Rectangle2.BezierBounds(_x, a, c, e, out x, out y);
		double w;
		Rectangle2.BezierBounds(_y, b, d, f, out z, out w);
		ExtendBounds(x, z, y, w);
		_x = e;
		_y = f;
	}

	/// <summary>
	/// Append a rectangle.
	/// </summary>
	public void AppendPath(Rectangle2 a)
	{
		_builder.AppendBox(a);
		ExtendBounds(a);
		// The current point becomes the rectangle's far corner; a box at (2, 3) of size 10 by 5
		// leaves it at (12, 8).
		_x = a.X + a.Width;
		_y = a.Y + a.Height;
	}
}
