// Restored for the build: the two CoordinateMapper subclasses RenderPage builds (`new FlippedAxisMapper(renderScale, h,
// l)` for drawn geometry, `new LinearAxisMapper(renderScale, h, l)` for the text buffers, whose transform callback is its
// MapMatrix). Ported from the other copy's twin (005 CoordinateMapper.cs: OffsetMapper and BasicMapper over a base of
// (int mag, double, double) = scaleFactor/offsetX/offsetY). Its members are declared in the order of this copy's
// abstract members: ApplyStrokeOffset = ApplyTransform, BuildTransform(matrix, ref origin) = MapMatrix(matrix, ref
// AffineMap), MapPoint, the X/Y maps = MapX/MapY, UnscaleX/UnscaleY = MapWidth/MapHeight (RenderPage starts the current
// point at MapWidth(0)/MapHeight(0); HandleShowText turns a device x back with MapWidth). Origin (scale, x, y) =
// AffineMap(Scale, OffsetX, OffsetY) (AffineMap(1, 0, 0) is the caller's neutral origin; the twin uses its first field
// as both scales). The twin's matrix steps by what they must be for ApplyStrokeOffset to equal its X/Y maps: scale then
// translate in output space (ScaleWithOffset, Translate); the origin's translate and scale act on the input side
// (SetOffset, Scale); the two scaled fields are the matrix offsets.
// Judgement: FlippedAxisMapper = OffsetMapper (x*s - offsetX, offsetY - y*s: flipped against the page, for the drawn
// geometry of the page), LinearAxisMapper = BasicMapper (x*s, -y*s with the page offset carried by the matrix only, for
// the text buffers RenderPage places through the callback). Alternative: swapped.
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
            return value / scaleFactor;
        }
    }
}
