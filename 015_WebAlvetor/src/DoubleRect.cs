/*
 * An axis-aligned rectangle held as a BoundingRect location and size, with right and bottom edges
 * derived as position plus extent, and an explicit conversion that rounds each component to
 * integer CellBounds.
 */
using System;
using System.Diagnostics;

internal struct DoubleRect
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public BoundingRect Bounds;

  public DoubleRect(double x, double y, double width, double height)
  {
    this.Bounds = new BoundingRect(x, y, width, height);
  }

  public DoubleRect(DoublePoint2 location, DoublePoint4 size)
  {
    this.Bounds = new BoundingRect(location.GetX(), location.GetY(), size.GetX(), size.GetY());
  }

  public double Left() => this.Bounds.X;

  public double Top() => this.Bounds.Y;

  public double Right() => this.Bounds.X + this.Bounds.Width;

  public double Bottom() => this.Bounds.Y + this.Bounds.Height;

  public double Width() => this.Bounds.Width;

  public double Height() => this.Bounds.Height;

  public bool Contains(DoublePoint2 point) => this.Bounds.ContainsPoint((PointD2) point);

  public static explicit operator CellBounds(DoubleRect rect)
  {
    // Each component rounds separately with banker's rounding, so X 0.5 and Width 0.5 both become
    // 0 and a rectangle ending at 1 turns empty.
    return new CellBounds((int) Math.Round(rect.Bounds.X), (int) Math.Round(rect.Bounds.Y), (int) Math.Round(rect.Bounds.Width), (int) Math.Round(rect.Bounds.Height));
  }
}
