/*
 * Holds a pair of doubles. IEquatable, == and != compare X and Y with double.Equals, so NaN
 * coordinates count as equal. The object overrides of Equals and GetHashCode fall back to the
 * ValueType defaults.
 */
using System;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Auto)]
internal struct DoublePoint : IEquatable<DoublePoint>
{
  public double X;
  public double Y;
  public DoublePoint(
    double a,
    double b)
  {
    X = a;
    Y = b;
  }
  public override bool Equals(
    object a) {
    return base.Equals(a);
  }
  public override int GetHashCode(
    ) {
    return base.GetHashCode();
  }
  public bool Equals(
    DoublePoint a) {
    return ((X.Equals(a.X) && Y.Equals(a.Y)));
  }
  public static bool operator ==(
    DoublePoint a,
    DoublePoint b) {
    return ((a.X.Equals(b.X) && a.Y.Equals(b.Y)));
  }
  public static bool operator !=(
    DoublePoint a,
    DoublePoint b) {
    return ((!a.X.Equals(b.X) || !a.Y.Equals(b.Y)));
  }
}
