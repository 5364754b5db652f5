/*
 * Pairs two IntPair endpoints and turns a ushort position into a PointD by handing both to
 * Interpolator.Interpolate. The single-value constructor stores the same endpoint twice. Equals
 * and GetHashCode defer to the value-type defaults, while == and != compare the two IntPair fields
 * with IntPair's own operators.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct ColorSpacePair
{
    public IntPair First;
    public IntPair Second;

    public ColorSpacePair(IntPair value)
    {
        First = value;
        Second = value;
    }
    public ColorSpacePair(IntPair first, IntPair second)
    {
        First = first;
        Second = second;
    }

    /// <summary>
    /// The position and both stored endpoints go straight to Interpolator.Interpolate; nothing is
    /// clamped or checked here.
    /// </summary>
    public PointD Lookup(ushort position)
    {
        return Interpolator.Interpolate(position, First, Second);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public static bool operator ==(ColorSpacePair left, ColorSpacePair right)
    {
        return left.First == right.First && left.Second == right.Second;
    }
    public static bool operator !=(ColorSpacePair left, ColorSpacePair right)
    {
        return left.First != right.First || left.Second != right.Second;
    }
}
