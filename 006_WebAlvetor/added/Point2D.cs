internal partial struct Point2D
{
    public double X;
    public double Y;

    public Point2D(double x, double y)
    {
        X = x;
        Y = y;
    }

    public static Point2D Lerp(Point2D a, Point2D b, double t)
    {
        return new Point2D(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
    }

    public static double Distance(Point2D a, Point2D b)
    {
        double dx = b.X - a.X, dy = b.Y - a.Y;
        return System.Math.Sqrt(dx * dx + dy * dy);
    }

    public double DistanceTo(Point2D other)
    {
        return Distance(this, other);
    }

    public bool ApproxEquals(Point2D other)
    {
        return System.Math.Abs(X - other.X) < 1e-9 && System.Math.Abs(Y - other.Y) < 1e-9;
    }

    public void Add(Point2D other)
    {
        X += other.X;
        Y += other.Y;
    }

    public void Subtract(Point2D other)
    {
        X -= other.X;
        Y -= other.Y;
    }

    public void Scale(double sx, double sy)
    {
        X *= sx;
        Y *= sy;
    }
}
