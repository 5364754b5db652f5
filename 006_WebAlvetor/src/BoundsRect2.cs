/*
 * Axis-aligned rectangle stored as four raw edge values that may be given in either order. Every
 * geometric query goes through MinX, MaxX, MinY and MaxY, which normalize the edges, so a reversed
 * rectangle behaves like its normalized form. Union grows the rectangle to cover another and Clamp
 * shrinks it to the overlap with another. ClampedAreaRatio and Gap build on these to measure the
 * fraction of overlap and the separation along one axis.
 */
using System;
using System.ComponentModel;
using System.Text;

internal struct BoundsRect2
{
    /// <summary>
    /// Edges are kept exactly as supplied, so left may exceed right and top may exceed bottom.
    /// </summary>
    private double left;
    private double top;
    private double right;
    private double bottom;
    public BoundsRect2(BoundsRect2 other)
    {
        this.left = other.left;
        this.right = other.right;
        this.top = other.top;
        this.bottom = other.bottom;
    }

    public BoundsRect2(XRect2 rect)
    {
        this.left = rect.Left;
        this.right = rect.Right;
        this.top = rect.Top;
        this.bottom = rect.Bottom;
    }

    public double MinX()
    {
        return Math.Min(this.left, this.right);
    }

    public double MaxX()
    {
        return Math.Max(this.left, this.right);
    }

    public double MaxY()
    {
        return Math.Max(this.top, this.bottom);
    }

    public double MinY()
    {
        return Math.Min(this.top, this.bottom);
    }

    public double Width()
    {
        return this.MaxX() - this.MinX();
    }

    public double Height()
    {
        return this.MaxY() - this.MinY();
    }

    /// <summary>
    /// Writes left, top, right and bottom in stored order, not normalized, each formatted with the
    /// given numeric format and separated by the same resolved string.
    /// </summary>
    public string Format(string format)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(this.left.ToString(format));
        stringBuilder.Append(ManifestStrings.ResolveString(-42041696));
        stringBuilder.Append(this.top.ToString(format));
        stringBuilder.Append(ManifestStrings.ResolveString(-42041696));
        stringBuilder.Append(this.right.ToString(format));
        stringBuilder.Append(ManifestStrings.ResolveString(-42041696));
        stringBuilder.Append(this.bottom.ToString(format));
        return stringBuilder.ToString();
    }

    [Category("Settings")]
    public void Set(double left, double top, double right, double bottom)
    {
        this.left = left;
        this.right = right;
        this.top = top;
        this.bottom = bottom;
    }

    [Category("Settings")]
    public bool Intersects(BoundsRect2 other)
    {
        // Edges that only touch count as intersecting, because only strictly separated ranges fail
        // the test; for example, X ranges 0..5 and 5..9 intersect.
        return !(this.MinX() > other.MaxX()) && !(this.MaxX() < other.MinX()) && !(this.MaxY() < other.MinY()) && !(this.MinY() > other.MaxY());
    }

    [Category("Settings")]
    public void Union(BoundsRect2 other)
    {
        this.Union(other, true);
    }

    [Category("Settings")]
    public void Union(BoundsRect2 other, bool skipEmpty)
    {
        // With skipEmpty, a degenerate other is ignored and a degenerate this is replaced by
        // other, so a zero-area starting rectangle does not pull the union toward its own
        // position.
        if (skipEmpty)
        {
            if (!other.HasArea)
            {
                return;
            }
            if (!this.HasArea)
            {
                this = other;
                return;
            }
        }
        // The result is the bounding box of both rectangles, written normalized: left and top
        // receive the minima.
        double num = Math.Max(this.MaxY(), other.MaxY());
        double num2 = Math.Min(this.MinY(), other.MinY());
        double num3 = Math.Min(this.MinX(), other.MinX());
        double num4 = Math.Max(this.MaxX(), other.MaxX());
        this.Set(num3, num2, num4, num);
    }

    [Category("Settings")]
    public void Clamp(BoundsRect2 other)
    {
        double num = other.MinX();
        double num2 = other.MinY();
        double num3 = other.MaxX();
        double num4 = other.MaxY();
        double num5 = this.MinX();
        double num6 = this.MaxX();
        double num7 = this.MinY();
        double num8 = this.MaxY();
        // Each edge becomes the intersection of the two ranges; for example, this X 0..10 and
        // other X 5..20 give left 5 and right 10.
        this.left = Math.Max(num5, Math.Min(num, num3));
        this.right = Math.Min(num6, Math.Max(num, num3));
        this.top = Math.Max(num7, Math.Min(num2, num4));
        this.bottom = Math.Min(num8, Math.Max(num2, num4));
        // Disjoint ranges leave left above right (this 0..2 and other 5..8 give left 5, right 2),
        // so the edge collapses onto right and yields zero width instead of a negative extent.
        if (this.left > this.right)
        {
            this.left = this.right;
        }
        if (this.top > this.bottom)
        {
            this.top = this.bottom;
        }
    }

    public double ClampedAreaRatio(BoundsRect2 other)
    {
        double num = this.Area;
        double result;
        // An area below the smallest positive single-precision value counts as zero and the ratio
        // is 0, which avoids dividing by zero.
        if (num < 1.401298464324817E-45)
        {
            result = 0.0;
        }
        else
        {
            // A copy is clamped so this stays unchanged; for example, a 10x10 rectangle at the
            // origin and an other spanning X 5..20 and Y 0..10 leave 5x10, giving a ratio of 0.5.
            BoundsRect2 clamped = new BoundsRect2(this);
            clamped.Clamp(other);
            result = clamped.Area / num;
        }
        return result;
    }

    public static double Gap(bool vertical, BoundsRect2 first, BoundsRect2 second)
    {
        if (vertical)
        {
            // Only separated ranges have a gap; overlapping or touching ranges fall through to
            // return 0. For example, first Y 0..2 and second Y 5..8 give 5 - 2 = 3, and with the
            // two swapped the other branch gives the same 3.
            if (first.MaxY() < second.MinY() || first.MinY() > second.MaxY())
            {
                if (first.MinY() <= second.MaxY())
                {
                    return second.MinY() - first.MaxY();
                }
                return first.MinY() - second.MaxY();
            }
        }
        if (!vertical)
        {
            if (first.MinX() > second.MaxX() || first.MaxX() < second.MinX())
            {
                // The horizontal gap is positive either way: when second lies left of first, the
                // result is first.MinX - second.MaxX.
                if (second.MinX() <= first.MaxX())
                {
                    return first.MinX() - second.MaxX();
                }
                return second.MinX() - first.MaxX();
            }
        }
        return 0.0;
    }

    [Category("Settings")]
    [Description("Determine if the rectangle encloses any area.")]
    public bool HasArea => Math.Abs(this.Width()) > 1.401298464324817E-45 && Math.Abs(this.Height()) > 1.401298464324817E-45;

    [Category("Settings")]
    [Description("Determine the area of the rectangle.")]
    public double Area => Math.Abs(this.Width()) * Math.Abs(this.Height());
}
