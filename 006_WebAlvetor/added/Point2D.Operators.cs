// Point2D's arithmetic as GeometryPath's outline and winding code uses it: a point plus its offset, the
// difference of two points (the ray test moves both ends by the tested point), and exact comparison of two points
// (the outline skips a join or segment end that is already its last point). Component-wise, as Add/Subtract do.
internal partial struct Point2D
{
    public static Point2D operator +(Point2D a, Point2D b)
    {
        return new Point2D(a.X + b.X, a.Y + b.Y);
    }

    public static Point2D operator -(Point2D a, Point2D b)
    {
        return new Point2D(a.X - b.X, a.Y - b.Y);
    }

    public static bool operator ==(Point2D a, Point2D b)
    {
        return a.X == b.X && a.Y == b.Y;
    }

    public static bool operator !=(Point2D a, Point2D b)
    {
        return !(a == b);
    }

}
