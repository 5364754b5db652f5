/*
 * Describes a ray that starts at a point and points at an angle in radians, stored as the cosine
 * and sine plus the point's coordinates along and across that direction. ClassifyCrossing tells
 * whether a segment strictly crosses the ray's line beyond the start, returning 1 or -1 by the
 * side the segment starts on, or 0 otherwise.
 */
using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Auto)]
    internal partial struct RotatedAxis
    {
        public RotatedAxis(Point2D point, double angle)
        {
            Cos = System.Math.Cos(angle);
            Sin = System.Math.Sin(angle);
            Projection = point.X * Cos + point.Y * Sin;
            Cross = point.Y * Cos - point.X * Sin;
        }

        public double GetNegatedSin()
        {
            return -Sin;
        }

        public double GetCos()
        {
            return Cos;
        }

        public int ClassifyCrossing(Point2D first, Point2D second)
        {
            // Signed distance of an endpoint from the line is x times minus sine plus y times
            // cosine, minus Cross; a first point on the line, or a second point on the line or on
            // the first point's side, gives 0.
            double firstDistance = first.X * GetNegatedSin() + first.Y * GetCos() - Cross;
            if (firstDistance == 0.0)
            {
                return 0;
            }
            double secondDistance = second.X * GetNegatedSin() + second.Y * GetCos() - Cross;
            int result = 0;
            if (firstDistance > 0.0)
            {
                if (!(secondDistance < 0.0))
                {
                    return 0;
                }
                result = 1;
                secondDistance = -secondDistance;
            }
            else if (firstDistance < 0.0)
            {
                if (!(secondDistance > 0.0))
                {
                    return 0;
                }
                result = -1;
                firstDistance = -firstDistance;
            }
            else
            {
                return 0;
            }
            // Both distances are now positive and the crossing's position along the direction is
            // interpolated with swapped weights; with angle 0 from (0,0), a segment from (1,1) to
            // (1,-1) gives distances 1 and 1, position (1*1 + 1*1)/2 = 1, which is beyond 0, so
            // the result is 1.
            double along = 0.0;
            // If one distance is near zero relative to the other, that endpoint's own position
            // along the direction is used directly.
            if (MathUtil.IsNearZero(firstDistance / secondDistance))
            {
                along = first.X * Cos + first.Y * Sin;
            }
            else if (MathUtil.IsNearZero(secondDistance / firstDistance))
            {
                along = second.X * Cos + second.Y * Sin;
            }
            else
            {
                along = ((first.X * Cos + first.Y * Sin) * secondDistance + (second.X * Cos + second.Y * Sin) * firstDistance) / (firstDistance + secondDistance);
            }
            if (!(along > Projection))
            {
                return 0;
            }
            return result;
        }

        public double Cos;
        public double Sin;
        public double Projection;
        public double Cross;
    }
