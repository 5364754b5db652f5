/*
 * Derives a rectangle from LeftBound and RightBound by interpolating at the given phase, then uses
 * it to transform bounds, test a point and test overlap with another rectangle. Every override
 * recomputes the rectangle through Interpolator.Interpolate, so no result is cached between calls.
 */
using System.Collections.Generic;

internal abstract class GeometricShape : GeometryBase {
    public Bounds2 LeftBound;

    public Bounds2 RightBound;

    public List<ConnectorPath> Segments;

    protected GeometricShape() {
    }

    public override Rectangle2 TransformRect(Evaluator2 evaluator, ushort phase, AffineMatrix3 matrix) {
        // A non-null matrix for which IsRotated is false yields null rather than a rectangle,
        // while a null matrix yields the untransformed interpolated rectangle.
        if (matrix != null && !matrix.IsRotated()) {
            return null;
        }

        Rectangle2 rect;
        var bounds = Interpolator.Interpolate(phase, LeftBound, RightBound);
        rect = new Rectangle2(bounds);
        if (matrix == null) {
            return rect;
        }

        // GetBounds writes the transformed extents straight back into rect's own fields, so the
        // same object is returned.
        matrix.GetBounds(rect, out rect.X, out rect.Y, out rect.Width, out rect.Height);
        return rect;
    }

    public override bool ContainsPoint(Evaluator2 evaluator, ushort phase, double x, double y) {
        Rectangle2 rect;
        var bounds = Interpolator.Interpolate(phase, LeftBound, RightBound);
        rect = new Rectangle2(bounds);
        // Left and top edges count as inside, right and bottom edges do not: with X 0 and Width
        // 10, x 10 is outside.
        return x >= rect.X && x < rect.X + rect.Width && y >= rect.Y && y < rect.Y + rect.Height;
    }

    public override bool IntersectsRect(Evaluator2 evaluator, ushort phase, Rectangle2 area) {
        Rectangle2 rect;
        double right, left, top;
        var bounds = Interpolator.Interpolate(phase, LeftBound, RightBound);
        rect = new Rectangle2(bounds);
        // Normalises the area so negative sizes still work; X 10 with Width -4 gives left 6 and
        // right 10.
        right = area.X + area.Width;
        if (area.X <= right) {
            left = area.X;
        } else {
            left = right;
            right = area.X;
        }

        double bottom = area.Y + area.Height;
        if (area.Y <= bottom) {
            top = area.Y;
        } else {
            top = bottom;
            bottom = area.Y;
        }

        // Strict comparisons mean rectangles that only share an edge do not intersect.
        return left < rect.X + rect.Width && right > rect.X && top < rect.Y + rect.Height && bottom > rect.Y;
    }
}
