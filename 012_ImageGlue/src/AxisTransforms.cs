internal sealed partial class AxisTransforms : TransformNode
{
    /// <summary>
    /// Maps values to screen coordinates by multiplying by ScaleFactor, negating Y, with no offset;
    /// each Unmap method divides by the same factor to undo its Map counterpart.
    /// </summary>
    private sealed class FlippedTransform : TransformBase
    {
        public FlippedTransform(int depth, double highest, double lowest) : base(depth, highest, lowest)
        {
        }
        public override void ApplyFlip(AffineMatrix m)
        {
            m.Scale(ScaleFactor, -ScaleFactor);
        }
        public override AffineMatrix BuildMatrix(AffineMatrix m, ref SourceRect p)
        {
            // The caller's matrix is cloned rather than changed in place, and a null argument
            // starts from a new AffineMatrix.
            m = m == null ? new AffineMatrix() : m.Clone();

            m.M0 *= ScaleFactor;
            m.M3 *= ScaleFactor;

            m.SetOffset(p.EBoundLeft, -p.EBoundTop);
            m.Shear(p.EBoundMargin, -p.EBoundMargin);

            m.Scale(1, -1);
            m.Translate(-OffsetX, OffsetY);

            return m;
        }
        public override ScreenPoint MapPoint(double xV, double yV)
        {
            return new ScreenPoint(MapX(xV), MapY(yV));
        }
        public override double MapX(double xV)
        {
            return xV * ScaleFactor;
        }
        public override double MapY(double yV)
        {
            // Example: with ScaleFactor 2, yV 3 maps to -6, and UnmapY(-6) returns 3.
            return yV * -ScaleFactor;
        }
        public override double UnmapX(double x)
        {
            return x / ScaleFactor;
        }
        public override double UnmapY(double y)
        {
            return y / -ScaleFactor;
        }
    }
    /// <summary>
    /// Like FlippedTransform, but X is shifted left by OffsetX and Y is measured down from OffsetY.
    /// </summary>
    private sealed class OffsetFlippedTransform : TransformBase
    {
        public OffsetFlippedTransform(int depth, double highest, double lowest) : base(depth, highest, lowest)
        {
        }
        public override void ApplyFlip(AffineMatrix m)
        {
            m.Scale(ScaleFactor, -ScaleFactor);
            // Unlike FlippedTransform.ApplyFlip, this also translates, matching the offsets used
            // by the Map methods.
            m.Translate(-OffsetX, OffsetY);
        }
        public override AffineMatrix BuildMatrix(AffineMatrix m, ref SourceRect p)
        {
            m = m == null ? new AffineMatrix() : m.Clone();

            m.M0 *= ScaleFactor;
            m.M3 *= ScaleFactor;

            // The offset includes OffsetX and OffsetY here, where FlippedTransform passes only the
            // bounds.
            m.SetOffset(p.EBoundLeft + OffsetX, OffsetY - p.EBoundTop);
            m.Shear(p.EBoundMargin, -p.EBoundMargin);

            m.Scale(1, -1);
            m.Translate(-OffsetX, OffsetY);

            return m;
        }
        public override ScreenPoint MapPoint(double xV, double yV)
        {
            return new ScreenPoint(MapX(xV), MapY(yV));
        }
        public override double MapX(double xV)
        {
            // Example: ScaleFactor 2, OffsetX 5, xV 4 gives 3; UnmapX(3) gives (3 + 5) / 2 = 4.
            return xV * ScaleFactor - OffsetX;
        }
        public override double MapY(double yV)
        {
            // Example: OffsetY 10, ScaleFactor 2, yV 3 gives 4; UnmapY(4) gives (10 - 4) / 2 = 3.
            return OffsetY - yV * ScaleFactor;
        }
        public override double UnmapX(double x)
        {
            return (x + OffsetX) / ScaleFactor;
        }
        public override double UnmapY(double y)
        {
            return (OffsetY - y) / ScaleFactor;
        }
    }
}
