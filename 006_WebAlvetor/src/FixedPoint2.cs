/*
 * Stores a value as a signed 32-bit count of 1/65536 units. Values convert in from int, float,
 * double and decimal by scaling with saturation, and convert back out by dividing. Equality and
 * ordering operators compare the raw counts directly.
 */
using System;

/// <summary>
///   A 16.16 fixed-point number that saturates at the limits of its range.
/// </summary>
internal partial struct FixedPoint2 {

  /// <summary>
  /// Scaled value: 65536 stands for 1.0, so Raw 98304 reads back as 1.5. The range runs from -32768
  /// to just under 32768.
  /// </summary>
  public int Raw;

  private FixedPoint2(int raw)
  {
    Raw = raw;
  }

  public static FixedPoint2 One() => new FixedPoint2(65536);

  public static FixedPoint2 FromInt(int value) => new FixedPoint2(ScaleInt(value));

  public static FixedPoint2 FromNumber(float value) => new FixedPoint2(Scale(value));

  public static FixedPoint2 FromNumber(double value) => new FixedPoint2(Scale(value));

  public static FixedPoint2 FromNumber(decimal value) => new FixedPoint2(Scale(value));

  public bool IsZero() => Raw == 0;

  public bool IsOne() => Raw == 65536;

  public void SetZero()
  {
    Raw = 0;
  }

  public void SetOne()
  {
    Raw = 65536;
  }

  public double ToDouble() => Raw / 65536d;

  public float ToSingle() => (float)(Raw / 65536d);

  public decimal ToDecimal() => Raw / new decimal(65536);

  public void SetInt(int value)
  {
    Raw = ScaleInt(value);
  }

  public void SetNumber(float value)
  {
    Raw = Scale(value);
  }

  public void SetNumber(double value)
  {
    Raw = Scale(value);
  }

  public void SetNumber(decimal value)
  {
    Raw = Scale(value);
  }

  private static int ScaleInt(int value)
  {
    // Scaled inputs outside the int range saturate: 40000 gives int.MaxValue and -40000 gives
    // int.MinValue. An input of -32768 also gives int.MinValue, which is its exact scaled value.
    if (value >= 32768) {
      return int.MaxValue;
    }

    if (value <= -32768) {
      return int.MinValue;
    }

    return value * 65536;
  }

  private static int Scale(float value)
  {
    if (value >= 32768f) {
      return int.MaxValue;
    }

    // Math.Round rounds halfway cases to even, so a value exactly between two steps lands on the
    // even raw count.
    if (value > -32768f) {
      return (int)Math.Round((double)(value * 65536f));
    }

    if (value <= -32768f) {
      return int.MinValue;
    }

    // Reached only for NaN, because every comparison with NaN is false, so NaN becomes zero.
    return 0;
  }

  private static int Scale(double value)
  {
    if (value >= 32768d) {
      return int.MaxValue;
    }

    if (value > -32768d) {
      return (int)Math.Round(value * 65536d);
    }

    if (value <= -32768d) {
      return int.MinValue;
    }

    return 0;
  }

  private static int Scale(decimal value)
  {
    if (value >= new decimal(32768)) {
      return int.MaxValue;
    }

    if (value > new decimal(-32768)) {
      return (int)Math.Round(value * new decimal(65536));
    }

    // Decimal has no NaN, so anything that fails both checks is at or below -32768 and saturates.
    return int.MinValue;
  }

  public override string ToString() => ToDouble().ToString();

  public override bool Equals(object obj) => base.Equals(obj);

  public override int GetHashCode() => base.GetHashCode();

  public static bool operator ==(FixedPoint2 left, FixedPoint2 right) => left.Raw == right.Raw;

  public static bool operator !=(FixedPoint2 left, FixedPoint2 right) => !(left.Raw == right.Raw);

  public static bool operator <(FixedPoint2 left, FixedPoint2 right) => left.Raw < right.Raw;

  public static bool operator >(FixedPoint2 left, FixedPoint2 right) => left.Raw > right.Raw;

  public static bool operator <=(FixedPoint2 left, FixedPoint2 right) => left.Raw <= right.Raw;

  public static bool operator >=(FixedPoint2 left, FixedPoint2 right) => left.Raw >= right.Raw;
}
