using System;
/// <summary>
/// A helper class for determining the bounds of a set of points.
/// </summary>
internal sealed class BoundsAccumulator
{
    /// <summary>
    /// Minimum x.
    /// </summary>
    protected double minX = 1.7976931348623157E+308; // Double.MaxValue;

    /// <summary>
    /// Maximum x.
    /// </summary>
    protected double maxX = -1.7976931348623157E+308; // Double.MinValue;

    /// <summary>
    /// Minimum y.
    /// </summary>
    protected double minY = 1.7976931348623157E+308; // Double.MaxValue;

    /// <summary>
    /// Maximum y.
    /// </summary>
    protected double maxY = -1.7976931348623157E+308; // Double.MinValue;

    /// <summary>
    /// True if there's no value at all.
    /// </summary>
    protected bool empty = true;

    /// <summary>
    /// Constructor.
    /// </summary>
    public BoundsAccumulator()
    {
    }

    /// <summary>
    /// Returns true if there's no value at all.
    /// </summary>
    public bool IsEmpty()
    {
        return empty;
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public Rectangle2 GetBounds()
    {
        // The min/abs form gives correct bounds whatever the order of the extremes. On an empty
        // accumulator it holds MaxValue and infinite sizes, so check IsEmpty first.
        return new Rectangle2()
        {
            amzl = System.Math.Min(minX, maxX),
            amzm = System.Math.Min(minY, maxY),
            amzo = System.Math.Abs(minX - maxX),
            amzp = System.Math.Abs(minY - maxY)
        };
    }

    /// <summary>
    /// Feeds a single value.
    /// </summary>
    public void Include(double x, double y)
    {
        // The first point sets all four extremes, because the starting values are at the opposite
        // ends of the double range.
        this.empty = false;

        if (x < this.minX)
            this.minX = x;

        if (y < this.minY)
            this.minY = y;

        if (x > this.maxX)
            this.maxX = x;

        if (y > this.maxY)
            this.maxY = y;
    }

    /// <summary>
    /// Feeds a rect
    /// </summary>
    public void IncludeBounds(Rectangle2 rect)
    {
        // A null rectangle is ignored and leaves the empty state unchanged.
        if (rect != null)
        {
            this.Include(rect.amzl, rect.amzm);
            this.Include(rect.amzn, rect.amzm);
            this.Include(rect.amzl, rect.amzk);
            this.Include(rect.amzn, rect.amzk);
        }
    }
}
