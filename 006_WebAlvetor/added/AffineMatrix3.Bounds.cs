// The bounds of a transformed path segment, as VectorPath's bounds walk asks for them when the path has a matrix.
internal sealed partial class AffineMatrix3
{
    public void TransformBounds(double x0, double y0, double x1, double y1, out double x, out double y, out double width, out double height)
    {
        double ax, ay, bx, by;
        TransformPoint(x0, y0, out ax, out ay);
        TransformPoint(x1, y1, out bx, out by);
        Rectangle2.ComputeMinAndExtent(ax, ay, bx, by, out x, out y, out width, out height);
    }

    public void TransformQuad(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3, out double x, out double y, out double width, out double height)
    {
        double ax, ay, bx, by, cx, cy, dx, dy;
        TransformPoint(x0, y0, out ax, out ay);
        TransformPoint(x1, y1, out bx, out by);
        TransformPoint(x2, y2, out cx, out cy);
        TransformPoint(x3, y3, out dx, out dy);
        Rectangle2.BezierBounds(ax, bx, cx, dx, out x, out width);
        Rectangle2.BezierBounds(ay, by, cy, dy, out y, out height);
    }
}
