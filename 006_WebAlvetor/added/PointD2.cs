internal partial class PointD2
{
    private double _x;
    private double _y;

    // A point bound to a native point (PointD2.Native.cs) reads and writes its coordinates there.
    public double X
    {
        get { return nativePoint.IsSatisfied() ? _x : nativePoint.GetX(); }
        set { if (nativePoint.IsSatisfied()) _x = value; else nativePoint.SetX(value); }
    }

    public double Y
    {
        get { return nativePoint.IsSatisfied() ? _y : nativePoint.GetY(); }
        set { if (nativePoint.IsSatisfied()) _y = value; else nativePoint.SetY(value); }
    }

    public PointD2()
    {
    }

    public PointD2(double x, double y)
    {
        X = x;
        Y = y;
    }

    public bool Near(PointD2 other, double tolerance)
    {
        return System.Math.Abs(X - other.X) <= tolerance && System.Math.Abs(Y - other.Y) <= tolerance;
    }

    public static void CopyCoordinates(PointD2[] points, double[] values, int count)
    {
        for (int i = 0; i < count; i++)
        {
            values[2 * i] = points[i].X;
            values[2 * i + 1] = points[i].Y;
        }
    }

    public bool IsApproximatelyEqual(PointD2 other)
    {
        return MathUtil.IsNearZero(X - other.X) && MathUtil.IsNearZero(Y - other.Y);
    }

    public static PointD2 operator +(PointD2 left, PointD2 right) => new PointD2(left.X + right.X, left.Y + right.Y);
    public static PointD2 operator -(PointD2 left, PointD2 right) => new PointD2(left.X - right.X, left.Y - right.Y);
    public static PointD2 operator *(PointD2 point, double factor) => new PointD2(point.X * factor, point.Y * factor);
    public static PointD2 operator *(double factor, PointD2 point) => new PointD2(point.X * factor, point.Y * factor);
    public static bool operator ==(PointD2 left, PointD2 right) => ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && !ReferenceEquals(right, null) && left.IsApproximatelyEqual(right));
    public static bool operator !=(PointD2 left, PointD2 right) => !(left == right);
    public override bool Equals(object obj) => obj is PointD2 other && this == other;
    public override int GetHashCode() => System.HashCode.Combine(X, Y);
}
