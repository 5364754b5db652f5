/*
 * Holds a four-by-four color matrix plus four offsets and applies it to 32-bit colors, clamping
 * each result to a byte. Field names give the output channel first and the input second, and
 * Normalize reads inputs 0 to 3 from G, B, A and R. Offsets are kept on a 0–255 scale but are
 * divided by 255 wherever they are exported or compared with coefficients. The predicate methods
 * test the matrix shape through tolerance helpers rather than exact equality.
 */
using System.Runtime.InteropServices;

#nullable disable
/// <summary>
/// Auto layout lets the runtime reorder these fields, so no fixed memory order can be relied on.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct ColorTransform : ISystemSnapshot
{
  public float Channel1FromInput0;
  public float Channel2FromInput0;
  public float Channel3FromInput0;
  public float Channel0FromInput0;
  public float Channel1FromInput1;
  public float Channel2FromInput1;
  public float Channel3FromInput1;
  public float Channel0FromInput1;
  public float Channel1FromInput2;
  public float Channel2FromInput2;
  public float Channel3FromInput2;
  public float Channel0FromInput2;
  public float Channel1FromInput3;
  public float Channel2FromInput3;
  public float Channel3FromInput3;
  public float Channel0FromInput3;
  public float Channel1Offset;
  public float Channel2Offset;
  public float Channel3Offset;
  public float Channel0Offset;

  public ColorKind GetPrimaryInfo() => ColorKind.Matrix;

  public NumericOperation GetSecondaryInfo() => new ColorMatrix3(ref this);

  void ISystemSnapshot.ReadMetrics(
    out double a,
    out double b,
    out double e,
    out double g,
    out double i,
    out double m,
    out double p,
    out double r,
    out double s,
    out double t,
    out double v,
    out double x,
    out double y,
    out double @as,
    out double by,
    out double cs,
    out double @do,
    out double dw,
    out double dx,
    out double dy)
  {
    a = Channel1FromInput0;
    b = Channel2FromInput0;
    e = Channel3FromInput0;
    g = Channel0FromInput0;
    i = Channel1FromInput1;
    m = Channel2FromInput1;
    p = Channel3FromInput1;
    r = Channel0FromInput1;
    s = Channel1FromInput2;
    t = Channel2FromInput2;
    v = Channel3FromInput2;
    x = Channel0FromInput2;
    y = Channel1FromInput3;
    @as = Channel2FromInput3;
    by = Channel3FromInput3;
    cs = Channel0FromInput3;
    // Example: a stored offset of 51 is exported as 0.2.
    @do = Channel1Offset / (double) byte.MaxValue;
    dw = Channel2Offset / (double) byte.MaxValue;
    dx = Channel3Offset / (double) byte.MaxValue;
    dy = Channel0Offset / (double) byte.MaxValue;
  }

  /// <summary>
  /// Each output channel is its row of four coefficients applied to G, B, A and R, plus its offset,
  /// then clamped; with Channel0FromInput3 = 1 and every other value 0, R is copied into the first
  /// output channel.
  /// </summary>
  public Color32 Normalize(Color32 a) => Color32.FromBytes(NumericHelper.ClampToByte(this.Channel0FromInput0 * a.G + this.Channel0FromInput1 * a.B + this.Channel0FromInput2 * a.A + this.Channel0FromInput3 * a.R + this.Channel0Offset), NumericHelper.ClampToByte(this.Channel1FromInput0 * a.G + this.Channel1FromInput1 * a.B + this.Channel1FromInput2 * a.A + this.Channel1FromInput3 * a.R + this.Channel1Offset), NumericHelper.ClampToByte(this.Channel2FromInput0 * a.G + this.Channel2FromInput1 * a.B + this.Channel2FromInput2 * a.A + this.Channel2FromInput3 * a.R + this.Channel2Offset), NumericHelper.ClampToByte(this.Channel3FromInput0 * a.G + this.Channel3FromInput1 * a.B + this.Channel3FromInput2 * a.A + this.Channel3FromInput3 * a.R + this.Channel3Offset));

  /// <summary>
  /// True only when all four offsets are near zero, Channel1FromInput0, Channel2FromInput1,
  /// Channel3FromInput2 and Channel0FromInput3 are near one, and the other twelve coefficients are
  /// near zero.
  /// </summary>
  public bool IsEnabled() => NumericHelper.IsNearZeroSubnormal(this.Channel1Offset) && NumericHelper.IsNearZeroSubnormal(this.Channel2Offset) && NumericHelper.IsNearZeroSubnormal(this.Channel3Offset) && NumericHelper.IsNearZeroSubnormal(this.Channel0Offset) && NumericHelper.IsNearOne(this.Channel1FromInput0) && NumericHelper.IsNearOne(this.Channel2FromInput1) && NumericHelper.IsNearOne(this.Channel3FromInput2) && NumericHelper.IsNearOne(this.Channel0FromInput3) && NumericHelper.IsNearZero(this.Channel2FromInput0) && NumericHelper.IsNearZero(this.Channel3FromInput0) && NumericHelper.IsNearZero(this.Channel0FromInput0) && NumericHelper.IsNearZero(this.Channel1FromInput1) && NumericHelper.IsNearZero(this.Channel3FromInput1) && NumericHelper.IsNearZero(this.Channel0FromInput1) && NumericHelper.IsNearZero(this.Channel1FromInput2) && NumericHelper.IsNearZero(this.Channel2FromInput2) && NumericHelper.IsNearZero(this.Channel0FromInput2) && NumericHelper.IsNearZero(this.Channel1FromInput3) && NumericHelper.IsNearZero(this.Channel2FromInput3) && NumericHelper.IsNearZero(this.Channel3FromInput3);

  /// <summary>
  /// Computes the lowest channel-0 value reachable with input 3 at full scale and inputs 0–2
  /// ranging from 0 to 1. It starts from Channel0FromInput3 plus the scaled offset and adds each
  /// negative coefficient. The limit sits just below 1.0, so a sum that rounds a hair under 1 still
  /// passes. Example: Channel0FromInput3 = 1 and Channel0FromInput1 = -0.2 give 0.8, so the result
  /// is false.
  /// </summary>
  public bool IsReady()
  {
    double num = Channel0FromInput3 + Channel0Offset / (double) byte.MaxValue;
    // Negative terms can only lower the sum, so a base already under the limit fails at once.
    if (num < 0.9999999999999998)
      return false;
    if (Channel0FromInput0 < 0.0)
      num += Channel0FromInput0;
    if (Channel0FromInput1 < 0.0)
      num += Channel0FromInput1;
    if (Channel0FromInput2 < 0.0)
      num += Channel0FromInput2;
    return num >= 0.9999999999999998;
  }

  /// <summary>
  /// True when input 3 feeds nothing into output channels 1 to 3.
  /// </summary>
  public bool IsConnected()
  {
    return NumericHelper.IsNearZeroSubnormal(Channel1FromInput3) && NumericHelper.IsNearZeroSubnormal(Channel2FromInput3) && NumericHelper.IsNearZeroSubnormal(Channel3FromInput3);
  }

  /// <summary>
  /// True when output channel 0 takes nothing from inputs 0 to 2.
  /// </summary>
  public bool IsActive()
  {
    return NumericHelper.IsNearZeroSubnormal(Channel0FromInput0) && NumericHelper.IsNearZeroSubnormal(Channel0FromInput1) && NumericHelper.IsNearZeroSubnormal(Channel0FromInput2);
  }

  /// <summary>
  /// Works like IsReady, but each negative coefficient counts one third and the sum is clamped to
  /// 0..1; Channel0FromInput3 = 1 with Channel0FromInput0 = -0.6 gives 1 - 0.2 = 0.8.
  /// </summary>
  public double GetRatio()
  {
    double val2 = Channel0FromInput3 + Channel0Offset / (double) byte.MaxValue;
    if (Channel0FromInput0 < 0.0)
      val2 += this.Channel0FromInput0 / 3f;
    if (Channel0FromInput1 < 0.0)
      val2 += this.Channel0FromInput1 / 3f;
    if (Channel0FromInput2 < 0.0)
      val2 += this.Channel0FromInput2 / 3f;
    if (val2 >= 1.0)
      return 1.0;
    return val2 <= 0.0 ? 0.0 : val2;
  }
}
