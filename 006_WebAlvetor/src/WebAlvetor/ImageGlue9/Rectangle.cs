/*
 * Two rectangle value types: one with int coordinates held as a Point plus a Size, and one with
 * double coordinates held as a PointF plus a SizeF, sharing one set of operations. Right and
 * Bottom are derived as location plus size and act as exclusive edges, while Left and Top are
 * inclusive. Offset, Inflate, Intersect and Scale mutate the instance. Their static twins receive
 * a copy, because structs pass by value, call the instance method on it and return it, so the
 * caller's value is left untouched. The integer type widens implicitly to the floating one, and
 * its FitIn goes through the floating implementation before casting back.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue9;

[StructLayout(LayoutKind.Auto)]
public struct Rectangle
{
    /// <summary>
    /// Top-left corner. The X and Y setters write straight into this field, so the stored Point
    /// changes in place; assigning through Location would only alter a returned copy.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Point _loc;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Size _size;

    /// <summary>
    /// Never assigned, so it is the all-zero default rectangle.
    /// </summary>
    public static readonly Rectangle Empty;

    public Rectangle(int x, int y, int width, int height)
    {
        _loc = new Point(x, y);
        _size = new Size(width, height);
    }

    public Rectangle(Point location, Size sz)
    {
        _loc = location;
        _size = sz;
    }

    /// <summary>
    /// Subtracting gives width and height without normalising: (2,3,10,7) becomes X 2, Y 3, Width
    /// 8, Height 4. A right edge left of the left one gives a negative width.
    /// </summary>
    public static Rectangle FromLTRB(int left, int top, int right, int bottom) => new Rectangle(left, top, right - left, bottom - top);

    public int X
    {
        readonly get
        {
            return _loc.X;
        }
        set
        {
            _loc.X = value;
        }
    }

    public int Y
    {
        readonly get
        {
            return _loc.Y;
        }
        set
        {
            _loc.Y = value;
        }
    }

    public int Width
    {
        readonly get
        {
            return _size.Width;
        }
        set
        {
            _size.Width = value;
        }
    }

    public int Height
    {
        readonly get
        {
            return _size.Height;
        }
        set
        {
            _size.Height = value;
        }
    }

    public readonly Point Location => _loc;

    public readonly Size Size => _size;

    public readonly int Left => _loc.X;

    public readonly int Top => _loc.Y;

    /// <summary>
    /// Exclusive edge: for (0,0,10,5) Right is 10, yet Contains(10,0) is false.
    /// </summary>
    public readonly int Right => _loc.X + _size.Width;

    public readonly int Bottom => _loc.Y + _size.Height;

    /// <summary>
    /// Needs both a (0,0) location and an empty Size, so a zero-sized rectangle placed anywhere
    /// else is not empty here, unlike RectangleF.IsEmpty.
    /// </summary>
    public readonly bool IsEmpty => _loc.IsEmpty && _size.IsEmpty;

    public override readonly bool Equals(object? obj) => obj is Rectangle && (Rectangle)obj == this;
    /// <summary>
    /// Compares the four edges rather than location and size, and each difference must be strictly
    /// below epsilon, so epsilon 1 requires exact edges.
    /// </summary>
    public readonly bool Equals(Rectangle rc, int epsilon) => Math.Abs(Left - rc.Left) < epsilon
                        && Math.Abs(Right - rc.Right) < epsilon &&
                        Math.Abs(Top - rc.Top) < epsilon &&
                        Math.Abs(Bottom - rc.Bottom) < epsilon;

    public override readonly int GetHashCode() => (667 + _loc.GetHashCode()) * 23 + _size.GetHashCode();

    public override readonly string ToString() => $"{"X="}{X}{", Y="}{Y}{", Width="}{Width}{", Height="}{Height}";

    internal readonly Margins ToRectVInt() => new Margins(_loc.X, _loc.Y, _size.Width, _size.Height);

    internal readonly RectangleD ToRectV() => new RectangleD(_loc.X, _loc.Y, _size.Width, _size.Height);

    public readonly bool Contains(int x, int y) => x >= Left && x < Right && y >= Top && y < Bottom;

    public readonly bool Contains(Point pt) => Contains(pt.X, pt.Y);

    /// <summary>
    /// Edges compare inclusively, so every rectangle contains itself, and an inner rectangle
    /// sharing the right edge still fits.
    /// </summary>
    public readonly bool Contains(Rectangle rect) => Left <= rect.Left && rect.Right <= Right && Top <= rect.Top && rect.Bottom <= Bottom;

    /// <summary>
    /// Strict comparisons mean rectangles that only touch do not intersect: (0,0,10,10) and
    /// (10,0,5,5) meet at x 10 but give false.
    /// </summary>
    public readonly bool IntersectsWith(Rectangle rect) => Left < rect.Right && rect.Left < Right && Top < rect.Bottom && rect.Top < Bottom;

    public void Offset(int dx, int dy)
    {
        _loc.Offset(dx, dy);
    }

    public void Offset(Point pt)
    {
        _loc.Offset(pt);
    }

    /// <summary>
    /// Moves each side outward by the given amount, so the size grows by twice that amount:
    /// (10,10,4,4) inflated by (2,1) becomes (8,9,8,6). Negative amounts shrink it and can leave a
    /// negative width or height.
    /// </summary>
    public void Inflate(int width, int height)
    {
        _loc.X -= width;
        _loc.Y -= height;
        Width += 2 * width;
        Height += 2 * height;
    }

    public void Inflate(Size sz)
    {
        Inflate(sz.Width, sz.Height);
    }

    /// <summary>
    /// Works one axis at a time, and only when both rectangles have positive width and height;
    /// MathUtil.MinExtent supplies the overlap length measured from the larger start. The x overlap
    /// is stored before y is tried, and the y step reuses the same length variable, so a failed x
    /// step falls straight through to the reset. Whenever either overlap is not positive, the whole
    /// rectangle becomes all zero rather than keeping a partial result.
    /// </summary>
    public void Intersect(Rectangle rect)
    {
        int num = 0;
        int num2 = 0;
        if (Width > 0 && Height > 0 && rect.Width > 0 && rect.Height > 0) {
            num = Math.Max(X, rect.X);
            num2 = MathUtil.MinExtent(X, Width, rect.X, rect.Width, num);
        }

        if (num2 > 0) {
            _loc.X = num;
            _size.Width = num2;
            num = Math.Max(Y, rect.Y);
            num2 = MathUtil.MinExtent(Y, Height, rect.Y, rect.Height, num);
        }

        if (num2 > 0) {
            _loc.Y = num;
            _size.Height = num2;
        }
        else {
            _loc.X = 0;
            _loc.Y = 0;
            _size.Width = 0;
            _size.Height = 0;
        }
    }

    /// <summary>
    /// Location and size are converted separately, so the right edge can differ from converting the
    /// floating right edge: for Round, X 0.6 and Width 0.6 become 1 and 1, giving Right 2, while
    /// 1.2 itself rounds to 1.
    /// </summary>
    public static Rectangle Ceiling(RectangleF rect) => new Rectangle(Point.Ceiling(rect.Location), WebAlvetor.ImageGlue9.Size.Ceiling(rect.Size));

    public static Rectangle Round(RectangleF rect) => new Rectangle(Point.Round(rect.Location), WebAlvetor.ImageGlue9.Size.Round(rect.Size));

    public static Rectangle Truncate(RectangleF rect) => new Rectangle(Point.Truncate(rect.Location), WebAlvetor.ImageGlue9.Size.Truncate(rect.Size));

    public static Rectangle Inflate(Rectangle rect, int x, int y)
    {
        rect.Inflate(x, y);
        return rect;
    }

    public static Rectangle Intersect(Rectangle a, Rectangle b)
    {
        a.Intersect(b);
        return a;
    }

    /// <summary>
    /// Each axis takes the smaller start and lets MathUtil.MaxExtent work out the extent from it.
    /// The extent is computed before the start is overwritten, because it still has to read the
    /// original X or Y of a. Zero-sized rectangles are not skipped, so an all-zero one pulls the
    /// left and top of the union to 0 or below.
    /// </summary>
    public static Rectangle Union(Rectangle a, Rectangle b)
    {
        int num = Math.Min(a.X, b.X);
        a.Width = MathUtil.MaxExtent(a.X, a.Width, b.X, b.Width, num);
        a._loc.X = num;
        num = Math.Min(a.Y, b.Y);
        a.Height = MathUtil.MaxExtent(a.Y, a.Height, b.Y, b.Height, num);
        a._loc.Y = num;
        return a;
    }

    public static bool operator ==(Rectangle a, Rectangle b)
    {
        return a._loc == b._loc && a._size == b._size;
    }

    public static bool operator !=(Rectangle a, Rectangle b) => !(a == b);

    public static implicit operator RectangleF(Rectangle rect)
    {
        return new RectangleF(rect._loc, rect._size);
    }

    /// <summary>
    /// Location and size are scaled and rounded independently, so the edges come from a rounded
    /// start plus a rounded size, not from rounding the scaled edges.
    /// </summary>
    public void Scale(double sx, double sy)
    {
        _loc.Scale(sx, sy);
        _size.Scale(sx, sy);
    }

    /// <summary>
    /// Blends location and size separately, each rounded to integers by its own Tween.
    /// </summary>
    public static Rectangle Tween(Rectangle first, Rectangle last, double t) => new Rectangle(Point.Tween(first.Location, last.Location, t), WebAlvetor.ImageGlue9.Size.Tween(first.Size, last.Size, t));

    public static Rectangle operator -(Rectangle r, Point p)
    {
        r.X -= p.X;
        r.Y -= p.Y;
        return r;
    }

    public static Rectangle operator +(Rectangle r, Point p)
    {
        r.X += p.X;
        r.Y += p.Y;
        return r;
    }

    public static Rectangle operator +(Rectangle r, Size s)
    {
        r.Width += s.Width;
        r.Height += s.Height;
        return r;
    }

    /// <summary>
    /// Each of the four values is rounded by itself, so (1,1,1,1) times 1.5 gives (2,2,2,2).
    /// </summary>
    public static Rectangle operator *(Rectangle r, double scale)
    {
        r.X = (int)Math.Round(r.X * scale);
        r.Y = (int)Math.Round(r.Y * scale);
        r.Width = (int)Math.Round(r.Width * scale);
        r.Height = (int)Math.Round(r.Height * scale);
        return r;
    }

    public static Rectangle operator /(Rectangle r, double scale)
    {
        r.X = (int)Math.Round(r.X / scale);
        r.Y = (int)Math.Round(r.Y / scale);
        r.Width = (int)Math.Round(r.Width / scale);
        r.Height = (int)Math.Round(r.Height / scale);
        return r;
    }

    /// <summary>
    /// Both arguments widen to RectangleF and the floating FitIn does the work. The explicit cast
    /// back then converts location and size separately through the PointF and SizeF casts.
    /// </summary>
    public static Rectangle FitIn(Rectangle container, Rectangle contained, FitType fit) => (Rectangle)RectangleF.FitIn(container, contained, fit);

    public readonly Point TopLeft => new Point(X, Y);

    /// <summary>
    /// Uses X + Width, so this corner lies on the exclusive right edge and Contains(TopRight) is
    /// false for any rectangle.
    /// </summary>
    public readonly Point TopRight => new Point(X + Width, Y);

    public readonly Point BottomLeft => new Point(X, Y + Height);

    public readonly Point BottomRight => new Point(X + Width, Y + Height);

    /// <summary>
    /// The order is top-left, top-right, bottom-left, bottom-right, which is not a path around the
    /// rectangle.
    /// </summary>
    public readonly Point[] Corners => new Point[4] { TopLeft, TopRight, BottomLeft, BottomRight };

    /// <summary>
    /// An empty array throws. Otherwise each point becomes a zero-sized rectangle and the first one
    /// seeds the result, so the origin of the default rectangle is never merged in and points away
    /// from (0,0) do not stretch the bounds to it.
    /// </summary>
    public static Rectangle FromPoints(Point[] points)
    {
        if (points.Length == 0) {
            throw new ArgumentOutOfRangeException(StringDecoder.ResolveString(-42350549), StringDecoder.ResolveString(-42349988));
        }

        Rectangle result = default(Rectangle);
        for (int i = 0; i < points.Length; i++) {
            Rectangle b = new Rectangle(points[i], default(Size));
            result = ((i != 0) ? Union(b, result) : b);
        }

        return result;
    }

}

/// <summary>
/// Floating rectangle with the same layout and operations as Rectangle, but its arithmetic keeps
/// fractions instead of rounding.
/// </summary>
[StructLayout(LayoutKind.Auto)]
public struct RectangleF
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PointF _loc;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SizeF _size;

    internal RectangleF(RectangleD rect)
        : this(ref rect)
    {
    }

    internal RectangleF([In] ref RectangleD rect)
    {
        _loc = new PointF(rect.X, rect.Y);
        _size = new SizeF(rect.Width, rect.Height);
    }

    public RectangleF(double x, double y, double width, double height)
    {
        _loc = new PointF(x, y);
        _size = new SizeF(width, height);
    }

    public RectangleF(PointF location, SizeF sz)
    {
        _loc = location;
        _size = sz;
    }

    public static RectangleF Empty => default(RectangleF);

    public static RectangleF FromLTRB(double left, double top, double right, double bottom) => new RectangleF(left, top, right - left, bottom - top);

    public double X
    {
        readonly get
        {
            return _loc.X;
        }
        set
        {
            _loc.X = value;
        }
    }

    public double Y
    {
        readonly get
        {
            return _loc.Y;
        }
        set
        {
            _loc.Y = value;
        }
    }

    public double Width
    {
        readonly get
        {
            return _size.Width;
        }
        set
        {
            _size.Width = value;
        }
    }

    public double Height
    {
        readonly get
        {
            return _size.Height;
        }
        set
        {
            _size.Height = value;
        }
    }

    public readonly PointF Location => _loc;

    public readonly SizeF Size => _size;

    public readonly double Left => _loc.X;

    public readonly double Top => _loc.Y;

    public readonly double Right => _loc.X + _size.Width;

    public readonly double Bottom => _loc.Y + _size.Height;

    /// <summary>
    /// Looks only at the size: any width or height at or below zero counts, wherever the rectangle
    /// sits, so (5,5,0,3) is empty.
    /// </summary>
    public readonly bool IsEmpty => _size.Width <= 0.0 || _size.Height <= 0.0;

    public override readonly bool Equals(object? obj) => obj is RectangleF && (RectangleF)obj == this;

    public readonly bool Equals(RectangleF rc, double epsilon) => Math.Abs(Left - rc.Left) < epsilon
                        && Math.Abs(Right - rc.Right) < epsilon &&
                        Math.Abs(Top - rc.Top) < epsilon &&
                        Math.Abs(Bottom - rc.Bottom) < epsilon;

    public override readonly int GetHashCode() => (667 + _loc.GetHashCode()) * 23 + _size.GetHashCode();

    public override readonly string ToString() => $"{"X="}{X}{", Y="}{Y}{", Width="}{Width}{", Height="}{Height}";

    internal readonly RectangleD ToRectV() => new RectangleD(_loc.X, _loc.Y, _size.Width, _size.Height);

    public readonly bool Contains(double x, double y) => x >= Left && x < Right && y >= Top && y < Bottom;

    public readonly bool Contains(PointF pt) => Contains(pt.X, pt.Y);

    public readonly bool Contains(RectangleF rect) => Left <= rect.Left && rect.Right <= Right && Top <= rect.Top && rect.Bottom <= Bottom;

    public readonly bool IntersectsWith(RectangleF rect) => Left < rect.Right && rect.Left < Right && Top < rect.Bottom && rect.Top < Bottom;

    public void Offset(double dx, double dy)
    {
        _loc.X += dx;
        _loc.Y += dy;
    }

    public void Offset(PointF pt)
    {
        Offset(pt.X, pt.Y);
    }

    public void Inflate(double width, double height)
    {
        _loc.X -= width;
        _loc.Y -= height;
        Width += 2.0 * width;
        Height += 2.0 * height;
    }

    public void Inflate(SizeF sz)
    {
        Inflate(sz.Width, sz.Height);
    }

    /// <summary>
    /// Same steps as Rectangle.Intersect with doubles: x first, then y, and all zero whenever
    /// either overlap is not positive.
    /// </summary>
    public void Intersect(RectangleF rect)
    {
        double num = 0.0;
        double num2 = 0.0;
        if (Width > 0.0 && Height > 0.0 && rect.Width > 0.0 && rect.Height > 0.0) {
            num = Math.Max(X, rect.X);
            num2 = MathUtil.MinExtent(X, Width, rect.X, rect.Width, num);
        }

        if (num2 > 0.0) {
            _loc.X = num;
            _size.Width = num2;
            num = Math.Max(Y, rect.Y);
            num2 = MathUtil.MinExtent(Y, Height, rect.Y, rect.Height, num);
        }

        if (num2 > 0.0) {
            _loc.Y = num;
            _size.Height = num2;
        }
        else {
            _loc.X = 0.0;
            _loc.Y = 0.0;
            _size.Width = 0.0;
            _size.Height = 0.0;
        }
    }

    public static RectangleF Inflate(RectangleF rect, double x, double y)
    {
        rect.Inflate(x, y);
        return rect;
    }

    public static RectangleF Intersect(RectangleF a, RectangleF b)
    {
        a.Intersect(b);
        return a;
    }

    /// <summary>
    /// Same per-axis order as Rectangle.Union: the extent is computed from the original start
    /// before that start is replaced by the minimum.
    /// </summary>
    public static RectangleF Union(RectangleF a, RectangleF b)
    {
        double num = Math.Min(a.X, b.X);
        a.Width = MathUtil.MaxExtent(a.X, a.Width, b.X, b.Width, num);
        a._loc.X = num;
        num = Math.Min(a.Y, b.Y);
        a.Height = MathUtil.MaxExtent(a.Y, a.Height, b.Y, b.Height, num);
        a._loc.Y = num;
        return a;
    }

    public static bool operator ==(RectangleF a, RectangleF b)
    {
        return a._loc == b._loc && a._size == b._size;
    }

    public static bool operator !=(RectangleF a, RectangleF b) => !(a == b);

    /// <summary>
    /// Converts location and size separately through the explicit PointF and SizeF casts, so any
    /// rounding applies to the corner and the size, not to the far edges.
    /// </summary>
    public static explicit operator Rectangle(RectangleF rect)
    {
        return new Rectangle((Point)rect._loc, (Size)rect._size);
    }

    internal XRect2 ToXRect()
    {
        XRect2 rect = new XRect2();
        rect.SetBounds(Location.X, Location.Y, Size.Width, Size.Height);
        return rect;
    }

    public void Scale(double sx, double sy)
    {
        _loc.Scale(sx, sy);
        _size.Scale(sx, sy);
    }

    public static RectangleF Tween(RectangleF first, RectangleF last, double t) => new RectangleF(PointF.Tween(first.Location, last.Location, t), SizeF.Tween(first.Size, last.Size, t));

    public static RectangleF operator -(RectangleF r, PointF p)
    {
        r.X -= p.X;
        r.Y -= p.Y;
        return r;
    }

    public static RectangleF operator +(RectangleF r, PointF p)
    {
        r.X += p.X;
        r.Y += p.Y;
        return r;
    }

    public static RectangleF operator +(RectangleF r, SizeF s)
    {
        r.Width += s.Width;
        r.Height += s.Height;
        return r;
    }

    /// <summary>
    /// Unlike the integer operator, this does no rounding. Every value, the location included, is
    /// multiplied, so the rectangle scales about the origin.
    /// </summary>
    public static RectangleF operator *(RectangleF r, double scale)
    {
        r.X *= scale;
        r.Y *= scale;
        r.Width *= scale;
        r.Height *= scale;
        return r;
    }

    public static RectangleF operator /(RectangleF r, double scale)
    {
        r.X /= scale;
        r.Y /= scale;
        r.Width /= scale;
        r.Height /= scale;
        return r;
    }

    /// <summary>
    /// The scale factor for each axis is container size over contained size, or 0 when the
    /// contained size is 0, and NoEnlargement clamps each factor to the range -1 to 1. Both the
    /// Width and Height flags pick the smaller factor, a single flag applies that axis's factor to
    /// both dimensions, and neither flag keeps 1. For a 200x100 container and a 50x50 rectangle the
    /// factors are 4 and 2, so both flags give 100x100; with NoEnlargement the rectangle stays
    /// 50x50. The scaled rectangle is then centred.
    /// </summary>
    public static RectangleF FitIn(RectangleF container, RectangleF contained, FitType fit)
    {
        double val = ((contained.Width == 0.0) ? 0.0 : (container.Width / contained.Width));
        double val2 = ((contained.Height == 0.0) ? 0.0 : (container.Height / contained.Height));
        if ((fit & FitType.NoEnlargement) == FitType.NoEnlargement) {
            val = Math.Max(Math.Min(val, 1.0), -1.0);
            val2 = Math.Max(Math.Min(val2, 1.0), -1.0);
        }

        double num = 1.0;
        num = ((((fit & FitType.Width) != FitType.Width) || ((fit & FitType.Height) != FitType.Height)) ? (((fit & FitType.Width) != FitType.Width) ? (((fit & FitType.Height) != FitType.Height) ? 1.0 : val2) : val) : Math.Min(val, val2));
        contained.Width *= num;
        contained.Height *= num;
        return Center(container, contained);
    }

    /// <summary>
    /// Shifts contained so its centre lands on the container's centre and keeps its size. With
    /// container (0,0,200,100) and contained (0,0,100,100), the centres are (100,50) and (50,50),
    /// so the result is (50,0,100,100).
    /// </summary>
    internal static RectangleF Center(RectangleF container, RectangleF contained)
    {
        double num = 0.5;
        double num2 = 0.5;
        PointF point = new PointF(contained.X + contained.Width * num, contained.Y + contained.Height * num2);
        PointF point2 = new PointF(container.X + container.Width * num, container.Y + container.Height * num2) - point;
        return contained + point2;
    }

    public readonly PointF TopLeft => new PointF(X, Y);

    public readonly PointF TopRight => new PointF(X + Width, Y);

    public readonly PointF BottomLeft => new PointF(X, Y + Height);

    public readonly PointF BottomRight => new PointF(X + Width, Y + Height);

    public readonly PointF[] Corners => new PointF[4] { TopLeft, TopRight, BottomLeft, BottomRight };

    /// <summary>
    /// Same seeding as Rectangle.FromPoints: the first point starts the bounds, so the origin is
    /// included only if one of the points puts it there.
    /// </summary>
    public static RectangleF FromPoints(PointF[] points)
    {
        if (points.Length == 0) {
            throw new ArgumentOutOfRangeException(StringDecoder.ResolveString(-42350554), StringDecoder.ResolveString(-42349988));
        }

        RectangleF result = default(RectangleF);
        for (int i = 0; i < points.Length; i++) {
            RectangleF b = new RectangleF(points[i], default(SizeF));
            result = ((i != 0) ? Union(b, result) : b);
        }

        return result;
    }

}
