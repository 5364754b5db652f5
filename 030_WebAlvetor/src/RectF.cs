/*
 * Models an axis-aligned rectangle in doubles as an origin plus width and height, and treats a
 * zero or negative extent as empty. The point and rectangle tests differ in which edges count and
 * in how they handle empty rectangles. IncludePoint, Intersect, Union, Subtract, Scale and Inflate
 * change this instance in place, with the bli helpers deriving new extents from edge values. Auto
 * layout leaves field order to the runtime.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct RectF {
	public double X;
	public double Y;
	public double Width;
	public double Height;

	public RectF(double x, double y, double width, double height) {
		X = x;
		Y = y;
		Width = width;
		Height = height;
	}

	public bool IsEmpty() {
		return Width <= 0 || Height <= 0;
	}

	/// <summary>
	/// Compares all four fields exactly, so unlike IsEqualTo, two empty rectangles at different
	/// origins are unequal.
	/// </summary>
	public bool EqualsRect([In][ImageRefAttribute] ref RectF other) {
		return X == other.X
		&& Y == other.Y
		&& Width == other.Width
		&& Height == other.Height;
	}

	public void SetFromPoint(cet point) {
		X = point.aewz;
		Y = point.aexa;
		Width = 0;
		Height = 0;
	}

	/// <summary>
	/// Grows the rectangle to reach the point on each axis. For example, X 2 and Width 3 with point
	/// x 9 gives Width 7. A point left of X moves X to it, and a point already inside changes
	/// nothing.
	/// </summary>
	public void IncludePoint(cet point) {
		if (point.aewz < X) {
			Width = bli.yaw(X, Width, point.aewz);
			X = point.aewz;
		} else if (point.aewz > X + Width) {
			Width = point.aewz - X;
		}
		if (point.aexa < Y) {
			Height = bli.yaw(Y, Height, point.aexa);
			Y = point.aexa;
		} else if (point.aexa > Y + Height) {
			Height = point.aexa - Y;
		}
	}

	/// <summary>
	/// Half-open: with X 0 and Width 10, x 0 is inside and x 10 is not. An empty rectangle contains
	/// no point.
	/// </summary>
	public bool ContainsPoint(cet point) {
		return point.aewz >= X
		&& point.aewz < X + Width
		&& point.aexa >= Y
		&& point.aexa < Y + Height
		&& !IsEmpty();
	}

	public bool ContainsPointInclusive(cet point) {
		return point.aewz >= X
		&& point.aewz <= X + Width
		&& point.aexa >= Y
		&& point.aexa <= Y + Height
		&& !IsEmpty();
	}

	public bool ContainsPointStrict(cet point) {
		return point.aewz > X
		&& point.aewz < X + Width
		&& point.aexa > Y
		&& point.aexa < Y + Height
		&& !IsEmpty();
	}

	public bool ContainsRectOrEmpty([In][ImageRefAttribute] ref RectF other) {
		RectF copy = other;
		return copy.IsEmpty() || ContainsRect(ref other);
	}

	/// <summary>
	/// Only this rectangle must be non-empty. An empty other that lies within the bounds still
	/// counts as contained.
	/// </summary>
	public bool ContainsRect([In][ImageRefAttribute] ref RectF other) {
		if (IsEmpty()) {
			return false;
		}
		return X <= other.X && Y <= other.Y
		&& X + Width >= other.X + other.Width
		&& Y + Height >= other.Y + other.Height;
	}

	public bool IsEqualTo([In][ImageRefAttribute] ref RectF other) {
		if (IsEmpty()) {
			RectF copy = other;
			return copy.IsEmpty();
		}
		return Width == other.Width && Height == other.Height && X == other.X && Y == other.Y;
	}

	/// <summary>
	/// The strict comparisons mean that rectangles which only share an edge do not intersect.
	/// </summary>
	public bool IntersectsWith([In][ImageRefAttribute] ref RectF other) {
		if (X < other.X + other.Width && X + Width > other.X && Y < other.Y + other.Height && Y + Height > other.Y) {
			RectF copy = other;
			return !IsEmpty() && !copy.IsEmpty();
		}
		return false;
	}

	internal bool IntersectsSegment(cet start, cet end) {
		return IntersectsSegmentWithTolerance(start, end, 9.999999960041972e-13);
	}

	/// <summary>
	/// Tests the segment against the top, right, bottom and left edges in that order, with Y +
	/// Height taken as top. It stops at the first hit, and the hit point is discarded.
	/// </summary>
	internal bool IntersectsSegmentWithTolerance(cet start, cet end, double tolerance) {
		double left = X;
		double top = Y + Height;
		double bottom = Y;
		double right = X + Width;
		double hitX;
		double hitY;
		if (
			ConfigBag.afnq(left, top, right, top, start.aewz, start.aexa, end.aewz, end.aexa, tolerance, out hitX, out hitY) ||
			ConfigBag.afnq(right, top, right, bottom, start.aewz, start.aexa, end.aewz, end.aexa, tolerance, out hitX, out hitY) ||
			ConfigBag.afnq(right, bottom, left, bottom, start.aewz, start.aexa, end.aewz, end.aexa, tolerance, out hitX, out hitY) ||
			ConfigBag.afnq(left, bottom, left, top, start.aewz, start.aexa, end.aewz, end.aexa, tolerance, out hitX, out hitY)
		) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns whether this rectangle changed. Height is worked out only when the new width is
	/// positive. Otherwise newHeight stays 0 and the rectangle collapses to all zeros, which counts
	/// as a change only if it was non-empty before.
	/// </summary>
	public bool Intersect([In][ImageRefAttribute] ref RectF other) {
		bool changed = false;
		double newX = 0;
		double newY = 0;
		double newWidth = 0;
		double newHeight = 0;
		if (Width > 0 && Height > 0 && other.Width > 0 && other.Height > 0) {
			newX = Math.Max(X, other.X);
			newWidth = bli.yau(X, Width, other.X, other.Width, newX);
			if (newWidth > 0) {
				newY = Math.Max(Y, other.Y);
				newHeight = bli.yau(Y, Height, other.Y, other.Height, newY);
			}
		}
		if (newHeight > 0) {
			if (X != newX || Y != newY) {
				X = newX;
				Y = newY;
				changed = true;
			}
			if (Width != newWidth || Height != newHeight) {
				Width = newWidth;
				Height = newHeight;
				changed = true;
			}
			return changed;
		}
		if (!IsEmpty()) {
			changed = true;
		}
		X = 0;
		Y = 0;
		Width = 0;
		Height = 0;
		return changed;
	}

	public void Union([In][ImageRefAttribute] ref RectF other) {
		if (X > other.X) {
			Width = bli.yav(X, Width, other.X, other.Width, other.X);
			X = other.X;
		} else if (X + Width < other.X + other.Width) {
			Width = bli.yaw(other.X, other.Width, X);
		}
		if (Y > other.Y) {
			Height = bli.yav(Y, Height, other.Y, other.Height, other.Y);
			Y = other.Y;
		} else if (Y + Height < other.Y + other.Height) {
			Height = bli.yaw(other.Y, other.Height, Y);
		}
	}

	/// <summary>
	/// Return codes traced from the branches: 0 leaves this as is (other is empty, or this already
	/// covers it); 1 means this was replaced by other or grown to span it; 2 means they share a
	/// column or row but a gap separates them; 3 means they share neither. Touching edges count as
	/// joined, because the gap tests are strict.
	/// </summary>
	public int Subtract([In][ImageRefAttribute] ref RectF other) {
		RectF copy;
		copy = other;
		if (copy.IsEmpty()) {
			return 0;
		}
		if (IsEmpty()) {
			this = other;
			return 1;
		}
		if (X <= other.X && Y <= other.Y
			&& X + Width >= other.X + other.Width && Y + Height >= other.Y + other.Height) {
			return 0;
		}
		if (X >= other.X && Y >= other.Y
			&& X + Width <= other.X + other.Width && Y + Height <= other.Y + other.Height) {
			this = other;
			return 1;
		}
		if (Width == other.Width && X == other.X) {
			if (Y > other.Y) {
				if (Y > other.Y + other.Height) {
					return 2;
				}
				Height = bli.yav(Y, Height, other.Y, other.Height, other.Y);
				Y = other.Y;
			} else {
				if (Y + Height < other.Y) {
					return 2;
				}
				if (Y + Height >= other.Y + other.Height) {
					return 0;
				}
				Height = bli.yaw(other.Y, other.Height, Y);
			}
			return 1;
		}
		if (Height == other.Height && Y == other.Y) {
			if (X > other.X) {
				if (X > other.X + other.Width) {
					return 2;
				}
				Width = bli.yav(X, Width, other.X, other.Width, other.X);
				X = other.X;
			} else {
				if (X + Width < other.X) {
					return 2;
				}
				if (X + Width >= other.X + other.Width) {
					return 0;
				}
				Width = bli.yaw(other.X, other.Width, X);
			}
			return 1;
		}
		return 3;
	}

	/// <summary>
	/// Multiplies the origin too, so it scales about (0, 0). A negative factor leaves a negative
	/// extent, which IsEmpty treats as empty.
	/// </summary>
	public void Scale(double scaleX, double scaleY) {
		X *= scaleX;
		Y *= scaleY;
		Width *= scaleX;
		Height *= scaleY;
	}

	/// <summary>
	/// Moves each side outward by dx or dy; for example, (0, 0, 10, 10) with 1 and 2 becomes (-1,
	/// -2, 12, 14). Negative amounts shrink the rectangle.
	/// </summary>
	public void Inflate(double dx, double dy) {
		X -= dx;
		Y -= dy;
		Width += dx * 2;
		Height += dy * 2;
	}
}
