/*
 * Holds a morph shape's start and end bounds and its paths. It answers bounds and hit-test queries
 * with a rectangle interpolated between the two bounds at the given ratio, and the paths play no
 * part in these queries.
 */
namespace WebAlvetor.FlashEngine
{
    using System.Collections.Generic;
    using System.Drawing;

    internal abstract class SwfDefineMorphShapeBaseTag : SwfVisualTag
    {
        public Rectangle StartBounds;
        public Rectangle EndBounds;
        public List<SwfMorphPath> Paths;

        public override RectD GetBounds(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, MatrixD matrix)
        {
            // A non-invertible matrix yields null before anything is interpolated, while a null
            // matrix returns the interpolated rectangle untransformed.
            if (matrix != null && !matrix.IsInvertible) return null;
            RectD rect = new RectD(RatioMath.Interpolate(ratio, StartBounds, EndBounds));
            if (matrix != null) matrix.GetRectBounds(rect, out rect.X, out rect.Y, out rect.Width, out rect.Height);
            return rect;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, double x, double y)
        {
            RectD rect = new RectD(RatioMath.Interpolate(ratio, StartBounds, EndBounds));
            // This is a half-open test: a point on the left or top edge hits, but one on the right
            // or bottom edge does not.
            return x >= rect.X && x < rect.X + rect.Width &&
                y >= rect.Y && y < rect.Y + rect.Height;
        }

        public override bool HitTest(WebAlvetor.FlashEngine.Execution.SwfContext context, ushort ratio, RectD rect)
        {
            RectD rect2 = new RectD(RatioMath.Interpolate(ratio, StartBounds, EndBounds));
            double x21 = rect.X + rect.Width;
            double x2;
            double x1;
            // Orders the query edges so that a negative width or height still works; for example,
            // X 10 with Width -4 gives x1 6 and x2 10.
            if (rect.X <= x21) { x1 = rect.X; x2 = x21; } else { x1 = x21; x2 = rect.X; }
            double y21 = rect.Y + rect.Height;
            double y2;
            double y1;
            if (rect.Y <= y21) { y1 = rect.Y; y2 = y21; } else { y1 = y21; y2 = rect.Y; }
            // The comparisons are strict, so rectangles that only touch along an edge do not count
            // as a hit.
            return x1 < rect2.X + rect2.Width && x2 > rect2.X &&
                y1 < rect2.Y + rect2.Height && y2 > rect2.Y;
        }
    }
}
