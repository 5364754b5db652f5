/*
 * An axis-aligned rectangle in double precision, stored as origin X, Y with Width and Height, that
 * counts as empty whenever either size is zero or negative. Most point, rectangle and segment
 * tests return false when this rectangle is empty. The mutating methods change the struct in
 * place, so they only take effect when called on a variable or field, not on a copy.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct RectangleD
{
	public double X;

	public double Y;

	public double Width;

	public double Height;

	public RectangleD(double left, double top, double width, double height)
	{
		X = left;
		Y = top;
		Width = width;
		Height = height;
	}

	public bool IsEmpty()
	{
		return Width <= 0.0 || Height <= 0.0;
	}

	public bool HasSameBounds(in RectangleD other)
	{
		// Compares all four fields exactly, with no floating-point tolerance.
		RectangleD rect = other;
		if (X == rect.X && Y == rect.Y && Width == rect.Width)
		{
			return Height == rect.Height;
		}
		return false;
	}

	/// <summary>
	/// Produces a zero-size rectangle at the point, which IsEmpty reports as empty, ready for
	/// Extend to grow it.
	/// </summary>
	public void Reset(Point2D point)
	{
		X = point.X;
		Y = point.Y;
		Width = 0.0;
		Height = 0.0;
	}

	/// <summary>
	/// Grows the rectangle to take in the point on each axis. A point past the far edge stretches
	/// the size; for example, X 0 with Width 10 and a point at X 15 gives Width 15. A point before
	/// the origin moves the origin and recomputes the size with MathUtil.AdjustedDifference.
	/// </summary>
	public void Extend(Point2D point)
	{
		if (point.X < X)
		{
			Width = MathUtil.AdjustedDifference(X, Width, point.X);
			X = point.X;
		}
		else if (point.X > X + Width)
		{
			Width = point.X - X;
		}
		if (point.Y < Y)
		{
			Height = MathUtil.AdjustedDifference(Y, Height, point.Y);
			Y = point.Y;
		}
		else if (point.Y > Y + Height)
		{
			Height = point.Y - Y;
		}
	}

	/// <summary>
	/// Half-open test: the left and top edges count, but the far edges do not. For (0,0,10,10),
	/// point (10,5) fails here, passes ContainsPointInclusive and fails ContainsPointStrictly,
	/// while (0,5) passes here but fails the strict test.
	/// </summary>
	public bool ContainsPoint(Point2D point)
	{
		if (point.X >= X && point.X < X + Width && point.Y >= Y && point.Y < Y + Height)
		{
			return !IsEmpty();
		}
		return false;
	}

	public bool ContainsPointInclusive(Point2D point)
	{
		if (point.X >= X && point.X <= X + Width && point.Y >= Y && point.Y <= Y + Height)
		{
			return !IsEmpty();
		}
		return false;
	}

	public bool ContainsPointStrictly(Point2D point)
	{
		if (point.X > X && point.X < X + Width && point.Y > Y && point.Y < Y + Height)
		{
			return !IsEmpty();
		}
		return false;
	}

	/// <summary>
	/// An empty other counts as contained, even when this rectangle is empty.
	/// </summary>
	public bool ContainsOrIsEmpty(in RectangleD other)
	{
		RectangleD rect = other;
		if (!rect.IsEmpty())
		{
			return ContainsRect(in other);
		}
		return true;
	}

	public bool ContainsRect(in RectangleD other)
	{
		if (IsEmpty())
		{
			return false;
		}
		RectangleD rect = other;
		if (X <= rect.X && Y <= rect.Y && X + Width >= rect.X + rect.Width)
		{
			return Y + Height >= rect.Y + rect.Height;
		}
		return false;
	}

	/// <summary>
	/// Two empty rectangles match whatever their coordinates.
	/// </summary>
	public bool IsSameOrBothEmpty(in RectangleD other)
	{
		if (IsEmpty())
		{
			RectangleD rect = other;
			return rect.IsEmpty();
		}
		return Width == other.Width && Height == other.Height && X == other.X && Y == other.Y;
	}

	public bool Intersects(in RectangleD other)
	{
		// The overlap must have positive area, so rectangles that only share an edge, such as
		// (0,0,10,10) and (10,0,5,5), do not intersect.
		if (X < other.X + other.Width && X + Width > other.X && Y < other.Y + other.Height && Y + Height > other.Y)
		{
			return !IsEmpty() && !other.IsEmpty();
		}
		return false;
	}

	internal bool IntersectsSegment(Point2D start, Point2D end)
	{
		return IntersectsSegmentWithTolerance(start, end, 1E-12f);
	}

	internal bool IntersectsSegmentWithTolerance(Point2D start, Point2D end, double tolerance)
	{
		double left = X;
		double bottom = Y + Height;
		double top = Y;
		double right = X + Width;
		// Tests the four edges in turn and stops at the first one that XRect2.SegmentIntersection
		// reports; the hit coordinates are discarded.
		if (XRect2.SegmentIntersection(left, bottom, right, bottom, start.X, start.Y, end.X, end.Y, tolerance, out var hitX, out var hitY) || XRect2.SegmentIntersection(right, bottom, right, top, start.X, start.Y, end.X, end.Y, tolerance, out hitX, out hitY) || XRect2.SegmentIntersection(right, top, left, top, start.X, start.Y, end.X, end.Y, tolerance, out hitX, out hitY) || XRect2.SegmentIntersection(left, top, left, bottom, start.X, start.Y, end.X, end.Y, tolerance, out hitX, out hitY))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Replaces this rectangle with its overlap with other and returns whether any field changed.
	/// Without a positive-area overlap it becomes all zeros and returns true only if it was
	/// non-empty before.
	/// </summary>
	public bool IntersectWith(in RectangleD other)
	{
		bool result = false;
		double newX = 0.0;
		double newY = 0.0;
		double newWidth = 0.0;
		double newHeight = 0.0;
		if (Width > 0.0 && Height > 0.0 && other.Width > 0.0 && other.Height > 0.0)
		{
			newX = Math.Max(X, other.X);
			newWidth = MathUtil.MinExtent(X, Width, other.X, other.Width, newX);
			// The vertical extent is computed only when the horizontal one is positive; otherwise
			// newHeight stays 0 and the no-overlap branch runs.
			if (newWidth > 0.0)
			{
				newY = Math.Max(Y, other.Y);
				newHeight = MathUtil.MinExtent(Y, Height, other.Y, other.Height, newY);
			}
		}
		if (newHeight > 0.0)
		{
			if (X != newX || Y != newY)
			{
				X = newX;
				Y = newY;
				result = true;
			}
			if (Width != newWidth || Height != newHeight)
			{
				Width = newWidth;
				Height = newHeight;
				result = true;
			}
			return result;
		}
		if (!IsEmpty())
		{
			result = true;
		}
		X = 0.0;
		Y = 0.0;
		Width = 0.0;
		Height = 0.0;
		return result;
	}

	/// <summary>
	/// Works per axis. If other starts first, the origin moves to other's start and the size comes
	/// from MathUtil.MaxExtent; otherwise, if other ends later, the size is recomputed with
	/// MathUtil.AdjustedDifference. Neither branch runs when other lies within this rectangle on
	/// that axis.
	/// </summary>
	public void ClipTo(in RectangleD other)
	{
		if (X > other.X)
		{
			Width = MathUtil.MaxExtent(X, Width, other.X, other.Width, other.X);
			X = other.X;
		}
		else if (X + Width < other.X + other.Width)
		{
			Width = MathUtil.AdjustedDifference(other.X, other.Width, X);
		}
		if (Y > other.Y)
		{
			Height = MathUtil.MaxExtent(Y, Height, other.Y, other.Height, other.Y);
			Y = other.Y;
		}
		else if (Y + Height < other.Y + other.Height)
		{
			Height = MathUtil.AdjustedDifference(other.Y, other.Height, Y);
		}
	}

	/// <summary>
	/// Tries to merge other into this rectangle and returns a code: 0 for unchanged (other is empty
	/// or already inside), 1 for changed (this was empty, lay inside other, or was extended along a
	/// shared column or row), 2 for the same column or row but separated by a gap, and 3 for not
	/// aligned on either axis.
	/// </summary>
	public int CutBy(in RectangleD other)
	{
		RectangleD rect = other;
		if (rect.IsEmpty())
		{
			return 0;
		}
		if (IsEmpty())
		{
			this = other;
			return 1;
		}
		RectangleD inner = other;
		if (X <= inner.X && Y <= inner.Y && X + Width >= inner.X + inner.Width && Y + Height >= inner.Y + inner.Height)
		{
			return 0;
		}
		RectangleD outer = other;
		if (X >= outer.X && Y >= outer.Y && X + Width <= outer.X + outer.Width && Y + Height <= outer.Y + outer.Height)
		{
			this = other;
			return 1;
		}
		RectangleD bounds;
		// The same X and Width means the two rectangles stack vertically. The gap checks use
		// strict comparisons, so rectangles that exactly touch are merged rather than reported as
		// separated.
		if (Width == other.Width && X == other.X)
		{
			if (Y > other.Y)
			{
				if (Y > other.Y + other.Height)
				{
					return 2;
				}
				Height = MathUtil.MaxExtent(Y, Height, other.Y, other.Height, other.Y);
				Y = other.Y;
				return 1;
			}
			if (Y + Height < other.Y)
			{
				return 2;
			}
			bounds = other;
			if (Y + Height >= bounds.Y + bounds.Height)
			{
				return 0;
			}
			Height = MathUtil.AdjustedDifference(other.Y, other.Height, Y);
			return 1;
		}
		if (Height == other.Height && Y == other.Y)
		{
			if (X > other.X)
			{
				if (X > other.X + other.Width)
				{
					return 2;
				}
				Width = MathUtil.MaxExtent(X, Width, other.X, other.Width, other.X);
				X = other.X;
				return 1;
			}
			if (X + Width < other.X)
			{
				return 2;
			}
			bounds = other;
			if (X + Width >= bounds.X + bounds.Width)
			{
				return 0;
			}
			Width = MathUtil.AdjustedDifference(other.X, other.Width, X);
			return 1;
		}
		return 3;
	}

	public void Scale(double scaleX, double scaleY)
	{
		X *= scaleX;
		Y *= scaleY;
		Width *= scaleX;
		Height *= scaleY;
	}

	public void Inflate(double dx, double dy)
	{
		// Grows the rectangle by dx and dy on every side; for example, (0,0,10,10) with 1 and 2
		// becomes (-1,-2,12,14). Negative values shrink it.
		X -= dx;
		Y -= dy;
		Width += dx * 2.0;
		Height += dy * 2.0;
	}
}
