/*
 * Holds an axis-aligned rectangle as an origin plus width and height, where a width or height at
 * or below zero counts as empty. The point tests differ only in which edges count as inside, and
 * the containment and intersection tests treat an empty rectangle as holding nothing. Growing,
 * clipping and merging change the fields in place. Where an edge moves left or up, the new extent
 * comes from AngleConverter before the origin is overwritten, because the helper is given the old
 * origin.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Auto layout lets the runtime choose the field order, so the struct has no fixed memory layout
/// for native code.
/// </summary>
[StructLayout(LayoutKind.Auto)]
struct BoundingRect
{
    public double X;
    public double Y;
    public double Width;
    public double Height;

    public BoundingRect(double x, double y, double width, double height)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    public bool IsEmpty()
    {
        // A zero or negative width or height is empty, so a rectangle just built by ResetTo from a
        // single point is empty.
        return Width <= 0 || Height <= 0;
    }

    public bool IsSameAs(in BoundingRect other)
    {
        return X == other.X && Y == other.Y &&
            Width == other.Width && Height == other.Height;
    }

    /// <summary>
    /// Starts a zero-size rectangle at the point; ExpandToInclude can then grow it.
    /// </summary>
    public void ResetTo(PointD2 point)
    {
        X = point.X;
        Y = point.Y;
        Width = 0;
        Height = 0;
    }

    /// <summary>
    /// With X 0 and Width 5, a point at X 8 sets Width to 8, a point at X 3 changes nothing, and a
    /// point at X -2 moves X to -2 after the helper computes the new width.
    /// </summary>
    public void ExpandToInclude(PointD2 point)
    {
        if (point.X < X)
        {
            Width = AngleConverter.ExtentFrom(X, Width, point.X);
            X = point.X;
        }
        else if (point.X > X + Width)
            Width = point.X - X;

        if (point.Y < Y)
        {
            Height = AngleConverter.ExtentFrom(Y, Height, point.Y);
            Y = point.Y;
        }
        else if (point.Y > Y + Height)
            Height = point.Y - Y;
    }

    // Exclusive of Right and Bottom.
    public bool ContainsPoint(PointD2 point)
    {
        // For the rectangle (0,0,10,10), point (10,5) is outside here but inside
        // ContainsPointInclusive.
        return point.X >= X && point.X < X + Width &&
            point.Y >= Y && point.Y < Y + Height && !IsEmpty();
    }

    // Inclusive of Right and Bottom.
    public bool ContainsPointInclusive(PointD2 point)
    {
        return point.X >= X && point.X <= X + Width &&
            point.Y >= Y && point.Y <= Y + Height && !IsEmpty();
    }

    // Exclusive of Right, Bottom, Left, Top.
    public bool StrictlyContainsPoint(PointD2 point)
    {
        return point.X > X && point.X < X + Width &&
            point.Y > Y && point.Y < Y + Height && !IsEmpty();
    }

    public bool CoversRect(in BoundingRect other)
    {
        BoundingRect copy = other;
        // An empty other is covered by any rectangle, even an empty one; otherwise this falls back
        // to ContainsRect.
        return copy.IsEmpty() || ContainsRect(other);
    }

    public bool ContainsRect(in BoundingRect other)
    {
        // An empty rectangle contains nothing, not even another empty one.
        return IsEmpty() ? false : X <= other.X && Y <= other.Y &&
            X + Width >= other.X + other.Width && Y + Height >= other.Y + other.Height;
    }

    public bool MatchesRect(in BoundingRect other)
    {
        // Two empty rectangles match whatever their positions are; a non-empty one needs all four
        // fields equal.
        return IsEmpty() ? other.IsEmpty() : Width == other.Width && Height == other.Height && X == other.X && Y == other.Y;
    }

    public bool Intersects(in BoundingRect other)
    {
        // Shared edges do not count: (0,0,10,10) and (10,0,5,5) do not intersect, because 10 <=
        // 10.
        return !(X >= other.X + other.Width || X + Width <= other.X ||
            Y >= other.Y + other.Height || Y + Height <= other.Y ||
            IsEmpty() || other.IsEmpty());
    }

    internal bool IntersectsSegment(PointD2 start, PointD2 end)
    {
        // The default tolerance is 1e-12, written as a float literal.
        return IntersectsSegment(start, end, 0.000000000001f);
    }

    internal bool IntersectsSegment(PointD2 start, PointD2 end, double tolerance)
    {
        // The four edges are checked in turn against the segment, so only the edges are tested and
        // not the interior.
        double left = X;
        double bottom = Y + Height;
        double top = Y;
        double right = X + Width;

        if (Rectangle2.SegmentsIntersect(left, bottom, right, bottom, start.X, start.Y, end.X, end.Y, tolerance, out _, out _) ||
            Rectangle2.SegmentsIntersect(right, bottom, right, top, start.X, start.Y, end.X, end.Y, tolerance, out _, out _) ||
            Rectangle2.SegmentsIntersect(right, top, left, top, start.X, start.Y, end.X, end.Y, tolerance, out _, out _) ||
            Rectangle2.SegmentsIntersect(left, top, left, bottom, start.X, start.Y, end.X, end.Y, tolerance, out _, out _))
            return true;

        return false;
    }

    public bool IntersectWith(in BoundingRect other)
    {
        bool changed = false;
        double newX = 0;
        double newY = 0;
        double newWidth = 0;
        double newHeight = 0;

        // Any empty input leaves the new size at zero, which leads to the clearing path below.
        if (Width > 0 && Height > 0 && other.Width > 0 && other.Height > 0)
        {
            newX = Math.Max(X, other.X);
            newWidth = AngleConverter.OverlapExtent(X, Width, other.X, other.Width, newX);
            // Y is computed only when the horizontal overlap is positive, so no overlap in X
            // leaves newHeight at 0.
            if (newWidth > 0)
            {
                newY = Math.Max(Y, other.Y);
                newHeight = AngleConverter.OverlapExtent(Y, Height, other.Y, other.Height, newY);
            }
        }

        // Returns true only if a field actually changed.
        if (newHeight > 0)
        {
            if (X != newX || Y != newY)
            {
                X = newX;
                Y = newY;
                changed = true;
            }
            if (Width != newWidth || Height != newHeight)
            {
                Width = newWidth;
                Height = newHeight;
                changed = true;
            }
            return changed;
        }

        // Clearing an already empty rectangle reports no change, but its fields are still set to
        // zero.
        if (!IsEmpty())
            changed = true;

        X = Y = Width = Height = 0;

        return changed;
    }

    public void UnionWith(in BoundingRect other)
    {
        // There is no emptiness check, so an empty other still moves the edges to reach its
        // position.
        if (X > other.X)
        {
            Width = AngleConverter.UnionExtent(X, Width, other.X, other.Width, other.X);
            X = other.X;
        }
        else if (X + Width < other.X + other.Width)
            Width = AngleConverter.ExtentFrom(other.X, other.Width, X);

        if (Y > other.Y)
        {
            Height = AngleConverter.UnionExtent(Y, Height, other.Y, other.Height, other.Y);
            Y = other.Y;
        }
        else if (Y + Height < other.Y + other.Height)
            Height = AngleConverter.ExtentFrom(other.Y, other.Height, Y);
    }

    /// <summary>
    /// Return codes are 0 when nothing changed, 1 when this rectangle was replaced or grown to
    /// cover other, 2 when the two share a full column or row with a gap between them, and 3 when
    /// they are not aligned on a full side.
    /// </summary>
    public int Subtract(in BoundingRect other)
    {
        BoundingRect copy = other;
        if (copy.IsEmpty())
            return 0;

        if (IsEmpty())
        {
            this = other;
            return 1;
        }

        // This rectangle already covers other, so nothing changes.
        if (X <= other.X && Y <= other.Y && X + Width >= other.X + other.Width && Y + Height >= other.Y + other.Height)
            return 0;

        // Other covers this rectangle, so this becomes a copy of other.
        if (X >= other.X && Y >= other.Y && X + Width <= other.X + other.Width && Y + Height <= other.Y + other.Height)
        {
            this = other;
            return 1;
        }

        // Same X and Width: the two sit in one column and may be joined vertically.
        if (Width == other.Width && X == other.X)
        {
            if (Y > other.Y)
            {
                // Touching edges, where Y equals other's bottom, still join; only a strict gap
                // returns 2.
                if (Y > other.Y + other.Height)
                    return 2;

                Height = AngleConverter.UnionExtent(Y, Height, other.Y, other.Height, other.Y);
                Y = other.Y;
                return 1;
            }
            if (Y + Height < other.Y)
                return 2;

            if (Y + Height >= other.Y + other.Height)
                return 0;

            Height = AngleConverter.ExtentFrom(other.Y, other.Height, Y);
            return 1;
        }
        else if (Height == other.Height && Y == other.Y)
        {
            // Same Y and Height: the same steps as above, along the X axis.
            if (X > other.X)
            {
                if (X > other.X + other.Width)
                    return 2;

                Width = AngleConverter.UnionExtent(X, Width, other.X, other.Width, other.X);
                X = other.X;
                return 1;
            }
            if (X + Width < other.X)
                return 2;

            if (X + Width >= other.X + other.Width)
                return 0;

            Width = AngleConverter.ExtentFrom(other.X, other.Width, X);
            return 1;
        }

        // Neither containment nor a shared full side applies, and the rectangle is left unchanged.
        return 3;
    }

    public void Scale(double scaleX, double scaleY)
    {
        // Origin and size scale alike, so (2,3,4,5) scaled by 2 and 10 becomes (4,30,8,50).
        X *= scaleX;
        Y *= scaleY;
        Width *= scaleX;
        Height *= scaleY;
        return;
    }

    public void Inflate(double dx, double dy)
    {
        // Grows by dx on each side: X 10, Width 20 and dx 2 give X 8 and Width 24. Negative values
        // shrink the rectangle.
        X -= dx;
        Y -= dy;
        Width += (dx * 2);
        Height += (dy * 2);
    }
}
