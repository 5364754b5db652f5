internal sealed partial class ChartAxisMapper
{
    private sealed class FlippedAxisMapper : CoordinateMapper
    {
        public FlippedAxisMapper(int scale, double offsetX, double offsetY)
            : base(scale, offsetX, offsetY)
        {
        }

        public override void ApplyTransform(AffineMatrix3 matrix)
        {
            matrix.ScaleWithOffset(scaleFactor, -scaleFactor);
            matrix.Translate(-offsetX, offsetY);
        }

        public override AffineMatrix3 MapMatrix(AffineMatrix3 matrix, ref AffineMap origin)
        {
            matrix = matrix == null ? new AffineMatrix3() : matrix.Clone();
            matrix.OffsetX *= scaleFactor;
            matrix.OffsetY *= scaleFactor;
            matrix.SetOffset(origin.OffsetX + offsetX, offsetY - origin.OffsetY);
            matrix.Scale(origin.Scale, -origin.Scale);
            matrix.ScaleWithOffset(1.0, -1.0);
            matrix.Translate(-offsetX, offsetY);
            return matrix;
        }

        public override PointD MapPoint(double x, double y)
        {
            return new PointD(MapX(x), MapY(y));
        }

        public override double MapX(double value)
        {
            return value * scaleFactor - offsetX;
        }

        public override double MapY(double value)
        {
            return offsetY - value * scaleFactor;
        }

        public override double MapWidth(double value)
        {
            return (value + offsetX) / scaleFactor;
        }

        public override double MapHeight(double value)
        {
            return (offsetY - value) / scaleFactor;
        }
    }

    private sealed class LinearAxisMapper : CoordinateMapper
    {
        public LinearAxisMapper(int scale, double offsetX, double offsetY)
            : base(scale, offsetX, offsetY)
        {
        }

        public override void ApplyTransform(AffineMatrix3 matrix)
        {
            matrix.ScaleWithOffset(scaleFactor, -scaleFactor);
        }

        public override AffineMatrix3 MapMatrix(AffineMatrix3 matrix, ref AffineMap origin)
        {
            matrix = matrix == null ? new AffineMatrix3() : matrix.Clone();
            matrix.OffsetX *= scaleFactor;
            matrix.OffsetY *= scaleFactor;
            matrix.SetOffset(origin.OffsetX, -origin.OffsetY);
            matrix.Scale(origin.Scale, -origin.Scale);
            matrix.ScaleWithOffset(1.0, -1.0);
            matrix.Translate(-offsetX, offsetY);
            return matrix;
        }

        public override PointD MapPoint(double x, double y)
        {
            return new PointD(MapX(x), MapY(y));
        }

        public override double MapX(double value)
        {
            return value * scaleFactor;
        }

        public override double MapY(double value)
        {
            return value * -scaleFactor;
        }

        public override double MapWidth(double value)
        {
            return value / scaleFactor;
        }

        public override double MapHeight(double value)
        {
            return value / -scaleFactor;
        }
    }
}
