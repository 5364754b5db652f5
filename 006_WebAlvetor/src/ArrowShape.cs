/*
 * Builds and measures the marker shapes drawn at the ends of a stroked line. CreateShape maps a
 * LineCapKind to an ArrowShape holding a fill path, a stroke path or both, laid out in unit
 * coordinates around the origin. For OpenArrow, ClosedArrow, LongClosedArrow and StealthArrow the
 * tip sits at the origin and the body runs along negative x; the reverse arrows run along positive
 * x instead. ComputeBounds scales those unit paths by the line width to find the area the marker
 * covers, and the scale and inset fields carry per-shape adjustments.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Text;


    internal sealed class ArrowShape
    {
        /// <summary>
        /// Horizontal and vertical scale factors, 1 by default; HasValidScale is false when either
        /// of them IsNearMinimum.
        /// </summary>
        private double _scaleX = 1.0;
        private double _scaleY = 1.0;
        /// <summary>
        /// Zero unless CreateShape sets it. ClosedArrow uses 2, and LongClosedArrow and
        /// StealthArrow use 4, which is the x distance from the tip at 0 back to the wing ends at
        /// -2 or -4.
        /// </summary>
        private double _inset;
        public JoinStyle? Placement;
        public double? Rotation;
        /// <summary>
        /// Either path may be null, and ComputeBounds skips a null one; ReverseClosedArrow stores
        /// the same path instance in both fields.
        /// </summary>
        public GeometryPath? FillShape;
        public GeometryPath? StrokeShape;

        public ArrowShape() { }
        public double GetScaleX() { return _scaleX; }
        public void SetScaleX(double value) { _scaleX = value; }
        public double GetScaleY() { return _scaleY; }
        public void SetScaleY(double value) { _scaleY = value; }
        public double GetInset() { return _inset; }
        public void SetInset(double value) { _inset = value; }
        public bool HasValidScale()
        {
            return (!MathUtil.IsNearMinimum(GetScaleX()) && !MathUtil.IsNearMinimum(GetScaleY()));
        }
        /// <summary>
        /// Each path that is present has its unit bounds scaled by lineWidth. The stroke box is
        /// also inflated by lineWidth / 2 in each direction to allow for the stroke's own
        /// thickness, which the fill box does not need.
        /// </summary>
        public RectangleD ComputeBounds(double lineWidth)
        {
            RectangleD bounds = new RectangleD();
            if (FillShape != null)
            {
                RectangleD fillBounds = FillShape.GetBounds();
                fillBounds.Scale(lineWidth, lineWidth);
                bounds.ClipTo(fillBounds);
            }
            if (StrokeShape != null)
            {
                RectangleD strokeBounds = StrokeShape.GetBounds();
                strokeBounds.Scale(lineWidth, lineWidth);
                strokeBounds.Inflate(lineWidth / 2.0, lineWidth / 2.0);
                bounds.ClipTo(strokeBounds);
            }
            bounds.Scale(GetScaleX() * GetScaleY(), GetScaleX() / GetScaleY());
            return bounds;
        }
        /// <summary>
        /// Returns null for any kind the switch does not handle. Filled kinds close their path with
        /// MarkLastSegmentEnd, while the open strokes (OpenArrow, Butt, LongButt, Slash) leave it
        /// unmarked.
        /// </summary>
        public static ArrowShape? CreateShape(LineCapKind kind, double lineWidth)
        {
            ArrowShape shape = new ArrowShape();
            GeometryPath fill = new GeometryPath();
            GeometryPath stroke = new GeometryPath();
            RectangleD rect;

            double openAngle, openOffset, closedOffset, closedAngle;
            switch (kind)
            {
                // The square, circle and diamond span -1..1 on both axes around the origin, while
                // the triangle has its base on x = 0 and its point at x = 0.5.
                case LineCapKind.Triangle:
                    fill.AddMoveTo(new Point2D(0.0, 0.5));
                    fill.AddLine(new Point2D(0.5, 0.0));
                    fill.AddLine(new Point2D(0.0, -0.5));
                    fill.MarkLastSegmentEnd();
                    shape.FillShape = fill;
                    break;
                case LineCapKind.Square:
                    fill.AddMoveTo(new Point2D(-1, -1));
                    fill.AddLine(new Point2D(1, -1));
                    fill.AddLine(new Point2D(1, 1));
                    fill.AddLine(new Point2D(-1, 1));
                    fill.MarkLastSegmentEnd();
                    shape.FillShape = fill;
                    break;
                case LineCapKind.Circle:
                    rect = new RectangleD(-1.0, -1.0, 2.0, 2.0);
                    fill.AddEllipse(rect);
                    shape.FillShape = fill;
                    break;
                case LineCapKind.Diamond:
                    fill.AddMoveTo(new Point2D(0, -1));
                    fill.AddLine(new Point2D(1, 0));
                    fill.AddLine(new Point2D(0, 1));
                    fill.AddLine(new Point2D(-1, 0));
                    fill.MarkLastSegmentEnd();
                    shape.FillShape = fill;
                    break;
                // OpenArrow is stroke-only, so its two wings meet at the tip without being filled;
                // each wing reaches 3 units back and 1.5 to either side of the axis.
                case LineCapKind.OpenArrow:
                    stroke.AddMoveTo(new Point2D(-3.0, 1.5));
                    stroke.AddLine(new Point2D(0, 0));
                    stroke.AddLine(new Point2D(-3.0, -1.5));
                    shape.StrokeShape = stroke;
                    break;
                case LineCapKind.ClosedArrow:
                    fill.AddMoveTo(new Point2D(-2, -1));
                    fill.AddLine(new Point2D(0, 0));
                    fill.AddLine(new Point2D(-2, 1));
                    fill.MarkLastSegmentEnd();
                    shape.FillShape = fill;
                    shape.SetInset(2);
                    break;
                case LineCapKind.LongClosedArrow:
                    fill.AddMoveTo(new Point2D(-4, -2));
                    fill.AddLine(new Point2D(0, 0));
                    fill.AddLine(new Point2D(-4, 2));
                    fill.MarkLastSegmentEnd();
                    shape.FillShape = fill;
                    shape.SetInset(4);
                    break;
                // Butt and LongButt are single cross strokes at x = -0.5, two and four units tall.
                case LineCapKind.Butt:
                    stroke.AddMoveTo(new Point2D(-0.5, -1.0));
                    stroke.AddLine(new Point2D(-0.5, 1.0));
                    shape.StrokeShape = stroke;
                    break;
                case LineCapKind.LongButt:
                    stroke.AddMoveTo(new Point2D(-0.5, -2.0));
                    stroke.AddLine(new Point2D(-0.5, 2.0));
                    shape.StrokeShape = stroke;
                    break;
                case LineCapKind.ReverseOpenArrow:
                    // The reverse arrow opens towards positive x with its tip at x = openOffset,
                    // and the offset depends on the wing half-angle atan2(1.5, 4) and on
                    // 1/lineWidth. At lineWidth 1 the cosine is 4/sqrt(18.25) ≈ 0.936 and the
                    // tangent is 0.375, so offset = (1/0.936 - 1)/0.75 ≈ 0.091. A lineWidth of 0
                    // makes 1/lineWidth, and with it the offset, infinite.
                    openAngle = Math.Atan2(1.5, 4.0); openOffset = -(1.0 / lineWidth - 1.0 / Math.Cos(openAngle)) / (2.0 * Math.Tan(openAngle));
                    stroke.AddMoveTo(new Point2D(4.0 + openOffset, 1.5));
                    stroke.AddLine(new Point2D(openOffset, 0.0));
                    stroke.AddLine(new Point2D(4.0 + openOffset, -1.5));
                    shape.StrokeShape = stroke;
                    break;
                // Same construction with a wing length of 3 (half-angle atan2(1.5, 3)); the closed
                // path serves as both fill and stroke.
                case LineCapKind.ReverseClosedArrow:
                    closedAngle = Math.Atan2(1.5, 3.0); closedOffset = -(1.0 / lineWidth - 1.0 / Math.Cos(closedAngle)) / (2.0 * Math.Tan(closedAngle));
                    fill.AddMoveTo(new Point2D(3.0 + closedOffset, 1.5));
                    fill.AddLine(new Point2D(closedOffset, 0.0));
                    fill.AddLine(new Point2D(3.0 + closedOffset, -1.5));
                    fill.MarkLastSegmentEnd();
                    shape.FillShape = fill;
                    shape.StrokeShape = fill;
                    break;
                case LineCapKind.Slash:
                    stroke.AddMoveTo(new Point2D(-1, -2));
                    stroke.AddLine(new Point2D(1, 2));
                    shape.StrokeShape = stroke;
                    break;
                // The path starts at the notch (-2, 0) between the wings, so the filled outline is
                // a concave arrowhead rather than a triangle.
                case LineCapKind.StealthArrow:
                    fill.AddMoveTo(new Point2D(-2, 0));
                    fill.AddLine(new Point2D(-4, -2));
                    fill.AddLine(new Point2D(0, 0));
                    fill.AddLine(new Point2D(-4, 2));
                    fill.MarkLastSegmentEnd();
                    shape.FillShape = fill;
                    shape.SetInset(4);
                    break;
                default:
                    return null;
            }
            return shape;
        }
    }
