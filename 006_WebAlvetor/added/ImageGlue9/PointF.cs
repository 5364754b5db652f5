using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue9;

[StructLayout(LayoutKind.Auto)]
public struct PointF
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _x;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double _y;

    public static readonly PointF Empty;

    public PointF(double x, double y)
    {
        _x = x;
        _y = y;
    }

    public double X
    {
        readonly get { return _x; }
        set { _x = value; }
    }

    public double Y
    {
        readonly get { return _y; }
        set { _y = value; }
    }

    public bool IsEmpty => _x == 0.0 && _y == 0.0;

    public override readonly bool Equals(object obj) => obj is PointF && (PointF)obj == this;

    public override readonly int GetHashCode() => (391 + _x.GetHashCode()) * 23 + _y.GetHashCode();

    public override readonly string ToString() => $"{{X={X}, Y={Y}}}";

    internal PointF(Point2D v)
    {
        _x = v.X;
        _y = v.Y;
    }

    internal void SetV(Point2D v)
    {
        _x = v.X;
        _y = v.Y;
    }

    internal Point2D ToPointV() => new Point2D(_x, _y);

    public static PointF[] FromArray(Point[] points)
    {
        PointF[] array = new PointF[points.Length];
        for (int i = 0; i < array.Length; i++) {
            array[i] = points[i];
        }
        return array;
    }

    public void Scale(double sx, double sy)
    {
        X *= sx;
        Y *= sy;
    }

    public static PointF Tween(PointF first, PointF last, double t) => first * (1.0 - t) + last * t;

    public static PointF operator +(PointF a, PointF b) => new PointF(a.X + b.X, a.Y + b.Y);
    public static PointF operator -(PointF a, PointF b) => new PointF(a.X - b.X, a.Y - b.Y);
    public static PointF operator *(PointF a, double b) => new PointF(a.X * b, a.Y * b);
    public static bool operator ==(PointF left, PointF right) => left._x == right._x && left._y == right._y;
    public static bool operator !=(PointF left, PointF right) => !(left == right);
    public static explicit operator Point(PointF point) => new Point((int)Math.Round(point._x), (int)Math.Round(point._y));
}
