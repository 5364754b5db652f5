/*
 * Integer 2D point value type with arithmetic against Size and against other points, conversions
 * to the floating PointF and to internal vector types, and helpers that turn PointF values into
 * integer points. The struct is mutable: Offset and Scale change the instance in place, while the
 * operators and static helpers build new points. Wherever a double becomes an int again, each
 * coordinate is rounded on its own with Math.Round, whose default sends halves to the even
 * neighbour.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue9;

[StructLayout(LayoutKind.Auto)]
public struct Point
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _x;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _y;

    /// <summary>
    /// Never assigned, so it stays the default (0,0), the one value for which IsEmpty is true.
    /// </summary>
    public static readonly Point Empty;

    public Point(int x, int y)
    {
        _x = x;
        _y = y;
    }

    public Point(Size sz)
    {
        _x = sz.Width;
        _y = sz.Height;
    }

    public Point(int dw)
    {
        _x = MathUtil.TruncateToShort(dw);
        _y = MathUtil.HighWord(dw);
    }

    public int X
    {
        readonly get
        {
            return _x;
        }
        set
        {
            _x = value;
        }
    }

    public int Y
    {
        readonly get
        {
            return _y;
        }
        set
        {
            _y = value;
        }
    }

    public bool IsEmpty => _x == 0 && _y == 0;

    /// <summary>
    /// Only a boxed Point can match; any other type, or null, gives false before the exact
    /// coordinate comparison runs.
    /// </summary>
    public override readonly bool Equals(object? obj) => obj is Point && (Point)obj == this;

    /// <summary>
    /// The test is strict, so epsilon 1 demands exact coordinates and epsilon 0 or less never
    /// matches, not even a point with itself.
    /// </summary>
    public readonly bool Equals(Point p, int epsilon) => Math.Abs(X - p.X) < epsilon && Math.Abs(Y - p.Y) < epsilon;

    /// <summary>
    /// Built from the same two fields that == compares, so points that compare equal always hash
    /// alike.
    /// </summary>
    public override readonly int GetHashCode() => (391 + _x.GetHashCode()) * 23 + _y.GetHashCode();
 
    public override readonly string ToString() => $"{"X="}{X}{", Y="}{Y}";
    
    internal readonly IntPoint2 ToPointVInt() => new IntPoint2(_x, _y);

    internal readonly Point2D ToPointV() => new Point2D(_x, _y);

    public void Offset(int dx, int dy)
    {
        _x += dx;
        _y += dy;
    }

    public void Offset(Point pt)
    {
        Offset(pt.X, pt.Y);
    }

    /// <summary>
    /// The three helpers differ only in how each coordinate becomes an integer: for -1.5, Ceiling
    /// gives -1, Round gives -2 and Truncate gives -1.
    /// </summary>
    public static Point Ceiling(PointF pt) => new Point((int)Math.Ceiling(pt.X), (int)Math.Ceiling(pt.Y));

    public static Point Round(PointF pt) => new Point((int)Math.Round(pt.X), (int)Math.Round(pt.Y));

    public static Point Truncate(PointF pt) => new Point((int)Math.Truncate(pt.X), (int)Math.Truncate(pt.Y));

    public static Point Add(Point pt, Size sz) => pt + sz;

    public static Point Subtract(Point pt, Size sz) => pt - sz;

    public static Point operator +(Point pt, Size sz) => new Point(pt._x + sz.Width, pt._y + sz.Height);

    public static Point operator -(Point pt, Size sz) => new Point(pt._x - sz.Width, pt._y - sz.Height);

    public static bool operator ==(Point left, Point right) => left._x == right._x && left._y == right._y;

    public static bool operator !=(Point left, Point right) => !(left == right);

    public static explicit operator Size(Point point) => new Size(point._x, point._y);

    public static implicit operator PointF(Point point) => new PointF(point._x, point._y);


    /// <summary>
    /// Consecutive values form pairs with X first, because C# evaluates the two arguments left to
    /// right: {1, 2, 3, 4} gives (1,2) and (3,4). An odd length throws before any array is built,
    /// and an empty input yields an empty result.
    /// </summary>
    public static Point[] FromArray(int[] values)
    {
        if (values.Length % 2 == 1) {
            throw new ArgumentException(StringDecoder.ResolveString(-42350071));
        }

        Point[] array = new Point[values.Length / 2];
        int num = 0;
        for (int i = 0; i < array.Length; i++) {
            array[i] = new Point(values[num++], values[num++]);
        }

        return array;
    }

    public static Point[] FromArray(PointF[] points)
    {
        Point[] array = new Point[points.Length];
        for (int i = 0; i < array.Length; i++) {
            array[i] = (Point)points[i];
        }

        return array;
    }

    /// <summary>
    /// Scales in place and rounds each axis separately: (3,5) scaled by 0.5 gives 1.5 and 2.5, and
    /// both round to 2.
    /// </summary>
    public void Scale(double sx, double sy)
    {
        X = (int)Math.Round(X * sx);
        Y = (int)Math.Round(Y * sy);
    }

    /// <summary>
    /// The exact blend is rounded once. From (1,0) to (2,0) at t=0.5 gives 1.5, so 2.
    /// </summary>
    public static Point Tween(Point first, Point last, double t) => Round(PointF.Tween(first, last, t));

    public static Point operator +(Point a, Point b) => new Point(a.X + b.X, a.Y + b.Y);

    public static Point operator -(Point a) => new Point(-a.X, -a.Y);

    public static Point operator *(Point a, double b) => new Point((int)Math.Round(a.X * b), (int)Math.Round(a.Y * b));

    public static Point operator *(double b, Point a) => new Point((int)Math.Round(a.X * b), (int)Math.Round(a.Y * b));

    public static Point operator /(Point a, double b) => new Point((int)Math.Round(a.X / b), (int)Math.Round(a.Y / b));

    public static Point operator -(Point a, Point b) => a + -b;

}
