/*
 * Models a circle and finds where curves and line segments meet it. SearchCrossing asks
 * BisectCrossing for a curve parameter and turns it back into a point with the curve's ueb.
 * BisectCrossing halves the interval [0,1] and tests the two pieces of each curve sample against
 * the circle through IntersectSegment. IntersectSegment solves the line-circle equation in
 * IntersectLine and keeps only the hits that fall inside the segment. Contains is a separate point
 * test that includes the boundary.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct CircleRegion
{
    public double CenterX;
    public double CenterY;
    public double Radius;

    public CircleRegion(double centerX, double centerY, double radius)
    {
        CenterX = centerX;
        CenterY = centerY;
        // The absolute value lets a negative radius describe the same circle, but the public field
        // can still be assigned any value afterwards.
        Radius = Math.Abs(radius);
    }

    public PointD2? SearchCrossing(Curve curve, bool preferFirst, double tolerance)
    {
        // A null parameter means neither piece of a sample touched the circle, so no point is
        // produced.
        double? position = BisectCrossing(curve, preferFirst, tolerance);
        if (!position.HasValue)
            return null;
        return curve.ueb(position.Value);
    }

    public double? BisectCrossing(Curve curve, bool preferFirst, double tolerance)
    {
        double low = 0d;
        double high = 1d;
        while (true)
        {
            double mid = (low + high) / 2d;
            // The loop stops once the interval is narrower than tolerance or AngleConverter.xsk
            // accepts its width, and it returns the midpoint of the last interval.
            if (high - low < tolerance || AngleConverter.xsk(high - low))
                return mid;
            Curve.CurveSample sample = curve.uea(mid);
            PointD2? first = null;
            PointD2? second = null;
            // Both calls write to the same first and second references, and each call clears them
            // before it starts, so only the returned flags are used here.
            bool inFirst = IntersectSegment(sample.uej.udj(), sample.uej.udm(), ref first, ref second);
            bool inSecond = IntersectSegment(sample.uek.udj(), sample.uek.udm(), ref first, ref second);
            if (!inFirst && !inSecond)
                return null;
            // With preferFirst, a hit in the first piece pulls the upper bound down to mid.
            // Otherwise the second piece is favoured and a hit there raises the lower bound. For
            // example, starting from [0,1] with a hit only in the second piece, the next interval
            // is [0.5,1].
            if (preferFirst)
            {
                if (inFirst)
                    high = mid;
                else if (inSecond)
                    low = mid;
            }
            else if (inSecond)
            {
                low = mid;
            }
            else if (inFirst)
            {
                high = mid;
            }
        }
    }

    /// <summary>
    /// Intersects the infinite line through start and end, then keeps a hit only if it lies in the
    /// axis-aligned box spanned by the endpoints. For a point already on the line, being in that
    /// box means it lies on the segment.
    /// </summary>
    public bool IntersectSegment(PointD2 start, PointD2 end, ref PointD2? first, ref PointD2? second)
    {
        first = null;
        second = null;
        LineParams line = new LineParams(start, end);
        PointD2 hit1 = default(PointD2);
        PointD2 hit2 = default(PointD2);
        if (IntersectLine(line, ref hit1, ref hit2))
        {
            double minX = Math.Min(start.agai, end.agai);
            double maxX = Math.Max(start.agai, end.agai);
            double minY = Math.Min(start.Y, end.Y);
            double maxY = Math.Max(start.Y, end.Y);
            if (hit1.agai >= minX && hit1.agai <= maxX && hit1.Y >= minY && hit1.Y <= maxY)
                first = hit1;
            else
                first = null;
            if (hit2.agai >= minX && hit2.agai <= maxX && hit2.Y >= minY && hit2.Y <= maxY)
                second = hit2;
            else
                second = null;
            // Moves a lone in-range hit into first, so the return value only needs to test first.
            if (!first.HasValue && second.HasValue)
            {
                first = second;
                second = null;
            }
        }
        return first.HasValue;
    }

    public bool IntersectLine(LineParams line, ref PointD2 first, ref PointD2 second)
    {
        // With no hpf value the line is y = hpb*x + hpd. Substituting it into (x-cx)^2 + (y-cy)^2
        // = r^2 gives (m^2+1)x^2 + b x + c = 0, and ac below is the product of that a and c.
        if (!line.hpf().HasValue)
        {
            double radius = Radius;
            double cx = CenterX;
            double cy = CenterY;
            double slope = line.hpb();
            double intercept = line.hpd();
            double b = -2d * cx + -2d * slope * cy + 2d * slope * intercept;
            double minusB = -1d * b;
            double ac = (slope * slope + 1d) * (cx * cx + cy * cy + intercept * intercept - radius * radius - 2d * cy * intercept);
            double discriminant = b * b - 4d * ac;
            // A negative discriminant means the line misses the circle; zero gives two equal roots
            // for a tangent line.
            if (discriminant < 0d)
                return false;
            double root = Math.Sqrt(discriminant);
            double divisor = 2d * (slope * slope + 1d);
            first.agai = (minusB + root) / divisor;
            second.agai = (minusB - root) / divisor;
            first.Y = line.hpb() * first.agai + line.hpd();
            second.Y = line.hpb() * second.agai + line.hpd();
        }
        else
        {
            // A value from hpf means a vertical line x = value, so only y is solved, from y^2 -
            // 2cy*y + (x-cx)^2 + cy^2 - r^2 = 0. For a circle at (0,0) with radius 5 and x = 3, c
            // = -16 and the discriminant is 64, so the hits are (3,4) and (3,-4).
            double x = line.hpf().Value;
            double a = 1d;
            double b = -2d * CenterY;
            double c = x * x - 2d * CenterX * x + CenterX * CenterX + CenterY * CenterY - Radius * Radius;
            double discriminant = b * b - 4d * a * c;
            if (discriminant < 0d)
                return false;
            double minusB = -b;
            double root = Math.Sqrt(discriminant);
            double divisor = 2d * a;
            first.Y = (minusB + root) / divisor;
            second.Y = (minusB - root) / divisor;
            first.agai = x;
            second.agai = x;
        }
        return true;
    }

    public bool Contains(PointD2 point)
    {
        // Points exactly on the circle count as inside.
        return PointD2.Distance(new PointD2(CenterX, CenterY), point) <= Radius;
    }
}
