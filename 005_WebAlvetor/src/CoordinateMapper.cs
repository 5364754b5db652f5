/*
 * Two nested mappers scale coordinates by qog and negate y. Each has inverse methods that undo the
 * scaling. BasicMapper adds no shift, while OffsetMapper subtracts qoh from x and takes y away
 * from qoi, so its forward and inverse methods must stay exact mirrors. Both BuildTransform
 * overrides start from apip of the given matrix, or a new matrix when it is null.
 */
#nullable disable
internal sealed partial class CoordinateMapper
  : TransformProvider
{
  private sealed class BasicMapper : CoordinateMapper.CoordinateMapperBase
  {
    #nullable enable
    public BasicMapper(int mag, double psNumerator, double psDenominator)
      : base(mag, psNumerator, psDenominator)
    {
    }

    public override void ApplyStrokeOffset(TransformMatrix matrix)
    {
      matrix.apij(qog, -qog);
    }

    public override TransformMatrix BuildTransform(TransformMatrix matrix, ref ScreenPoint origin)
    {
      matrix = matrix == null ? new TransformMatrix() : matrix.apip();
      matrix.aphx *= qog;
      matrix.aphy *= qog;
      matrix.apid(origin.aiqr, -origin.aiqs);
      matrix.apie(origin.aiqq, -origin.aiqq);
      matrix.apij(1.0, -1.0);
      matrix.apii(-qoh, qoi);
      return matrix;
    }

    public override PointD MapPoint(double x, double y)
    {
      return new PointD(this.__nece549cb74722576d641ebe3(x), this.__n69060d1bedfb99aefbff9eee(y));
    }

    public override double __nece549cb74722576d641ebe3(double value) => value * qog;

    /// <summary>
    /// Negating y flips the axis: with qog 2, y 3 maps to -6, and UnscaleY(-6) returns 3.
    /// </summary>
    public override double __n69060d1bedfb99aefbff9eee(double value) => value * -qog;

    public override double UnscaleX(double value) => value / qog;

    public override double UnscaleY(double value) => value / -qog;
  }

  private sealed class OffsetMapper : CoordinateMapper.CoordinateMapperBase
  {
    #nullable enable
    public OffsetMapper(int mag, double psNumerator, double psDenominator)
      : base(mag, psNumerator, psDenominator)
    {
    }

    public override void ApplyStrokeOffset(TransformMatrix matrix)
    {
      matrix.apij(qog, -qog);
      // Unlike BasicMapper, the qoh and qoi shift follows the scaling here, matching the per-value
      // methods.
      matrix.apii(-qoh, qoi);
    }

    public override TransformMatrix BuildTransform(TransformMatrix matrix, ref ScreenPoint origin)
    {
      matrix = matrix == null ? new TransformMatrix() : matrix.apip();
      matrix.aphx *= qog;
      matrix.aphy *= qog;
      // The origin offsets include qoh and qoi, matching the shift the per-value methods apply.
      matrix.apid(origin.aiqr + qoh, qoi - origin.aiqs);
      matrix.apie(origin.aiqq, -origin.aiqq);
      matrix.apij(1.0, -1.0);
      matrix.apii(-qoh, qoi);
      return matrix;
    }

    public override PointD MapPoint(double x, double y)
    {
      return new PointD(this.__nece549cb74722576d641ebe3(x), this.__n69060d1bedfb99aefbff9eee(y));
    }

    /// <summary>
    /// With qog 2, qoh 10 and qoi 100, x 5 maps to 0 and y 5 maps to 90, and UnscaleX(0) and
    /// UnscaleY(90) both return 5.
    /// </summary>
    public override double __nece549cb74722576d641ebe3(double value) => value * qog - qoh;

    public override double __n69060d1bedfb99aefbff9eee(double value) => qoi - value * qog;

    public override double UnscaleX(double value) => (value + qoh) / qog;

    public override double UnscaleY(double value) => (qoi - value) / qog;
  }
}
