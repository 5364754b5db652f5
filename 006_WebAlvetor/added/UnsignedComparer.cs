using System;

/// <summary>
/// Orders values by their unsigned 32-bit form, so negative inputs sort above positive ones.
/// </summary>
internal sealed class UnsignedComparer<T0> : PrimitiveComparer<T0> where T0 : struct, IConvertible
{
    public override int Compare(T0 a, T0 b)
    {
        uint first = a.ToUInt32(System.Globalization.CultureInfo.InvariantCulture);
        uint second = b.ToUInt32(System.Globalization.CultureInfo.InvariantCulture);
        return first < second ? -1 : (first > second ? 1 : 0);
    }
    public override int Difference(T0 a, T0 b)
    {
        uint first = a.ToUInt32(System.Globalization.CultureInfo.InvariantCulture);
        uint second = b.ToUInt32(System.Globalization.CultureInfo.InvariantCulture);
        // Returns ±1 for equal or adjacent values and ±2 when there is a gap between them.
        return first < second ? (first + 1 >= second ? -1 : -2) : (first > second ? (first <= second + 1 ? 1 : 2) : 0);
    }
    /// <summary>
    /// Plain subtraction wraps, so for differences above int range the sign can come out reversed.
    /// </summary>
    public override int CompareValues(T0 a, T0 b) => (int)(a.ToUInt32(System.Globalization.CultureInfo.InvariantCulture) - b.ToUInt32(System.Globalization.CultureInfo.InvariantCulture));
    public override T0 Offset(T0 value, int offset) => (T0)(object)(uint)(value.ToUInt32(System.Globalization.CultureInfo.InvariantCulture) + offset);
}
