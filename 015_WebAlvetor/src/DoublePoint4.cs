/// <summary>
/// Mutable double-precision point stored in a wrapped DoublePoint3, with value equality and
/// rounding conversions to integer point types.
/// </summary>
internal struct DoublePoint4
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DoublePoint3 point;
    public DoublePoint4(double x, double y)
    {
        this.point.X = x;
        this.point.Y = y;
    }
    /// <summary>
    /// The default struct, so (0,0), for which IsZero is true.
    /// </summary>
    public static DoublePoint4 Zero()
    {
        return new DoublePoint4();
    }
    public static DoublePoint4 Infinity()
    {
        return new DoublePoint4(double.PositiveInfinity, double.PositiveInfinity);
    }
    public double GetX()
    {
        return this.point.X;
    }
    public void SetX(double value)
    {
        this.point.X = value;
    }
    public double GetY()
    {
        return this.point.Y;
    }
    public void SetY(double value)
    {
        this.point.Y = value;
    }
    public bool IsZero()
    {
        return this.GetX() == 0.0 && this.GetY() == 0.0;
    }
    public override bool Equals(object other)
    {
        // Compares X and Y with ==, so 0.0 equals -0.0 and a NaN coordinate never equals anything,
        // itself included.
        return other is DoublePoint4 && ((DoublePoint4)other).point.X == this.point.X && ((DoublePoint4)other).point.Y == this.point.Y;
    }
    public override int GetHashCode()
    {
        return this.point.GetHashCode();
    }
    public static explicit operator Coordinate(DoublePoint4 value)
    {
        // Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4 before
        // each cast to int.
        return (Coordinate)new PointPair((int)System.Math.Round(value.GetX()), (int)System.Math.Round(value.GetY()));
    }
    public static explicit operator PointPair(DoublePoint4 value)
    {
        return new PointPair((int)System.Math.Round(value.GetX()), (int)System.Math.Round(value.GetY()));
    }
}
