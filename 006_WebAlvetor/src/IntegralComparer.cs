/*
 * Orders and measures values of an integral struct type by widening both operands through
 * IConvertible.ToInt64 with the invariant culture, so every comparison is done on long values
 * whatever T0 is.
 */
using System;
using System.Globalization;

internal sealed class IntegralComparer<T0> : PrimitiveComparer<T0> where T0 : struct, IConvertible
{
    public IntegralComparer() : base()
    {
    }

    /// <summary>
    /// Returns -1, 0 or 1 for the sign of x minus y, found by comparison rather than subtraction.
    /// </summary>
    public override int Compare(T0 x, T0 y)
    {
        long num = x.ToInt64(CultureInfo.InvariantCulture);
        long num2 = y.ToInt64(CultureInfo.InvariantCulture);
        if (num < num2)
        {
            return -1;
        }
        if (num <= num2)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Gives a coarse distance with the sign of x minus y: 0 when equal, 1 or -1 when the values
    /// are exactly one apart, and 2 or -2 when they are farther apart. For example, x=5 and y=7
    /// give -2, and x=6 and y=5 give 1.
    /// </summary>
    public override int Difference(T0 x, T0 y)
    {
        long num = x.ToInt64(CultureInfo.InvariantCulture);
        long num2 = y.ToInt64(CultureInfo.InvariantCulture);
        if (num >= num2)
        {
            if (num <= num2)
            {
                return 0;
            }
            if (num <= num2 + 1)
            {
                return 1;
            }
            return 2;
        }
        if (num + 1 < num2)
        {
            return -2;
        }
        return -1;
    }

    public override int CompareValues(T0 x, T0 y)
    {
        // The difference is taken in 128 bits, where it cannot overflow, and clamped to the int
        // range, so a gap too wide for an int still gives the right sign.
        Int128 diff = (Int128)x.ToInt64(CultureInfo.InvariantCulture) - y.ToInt64(CultureInfo.InvariantCulture);
        return (int)Int128.Clamp(diff, int.MinValue, int.MaxValue);
    }

    public override T0 Offset(T0 value, int delta)
    {
        long result = value.ToInt64(CultureInfo.InvariantCulture) + delta;
        return (T0)(object)result;
    }
}
