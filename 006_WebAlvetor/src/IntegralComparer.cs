using System;
using System.Globalization;

/// <summary>
/// Compares integer-like values by widening both to long with the invariant culture.
/// </summary>
internal sealed class IntegralComparer<T0> : PrimitiveComparer<T0> where T0 : struct, IConvertible
{
    public IntegralComparer() : base()
    {
    }

    /// <summary>
    /// Returns only -1, 0 or 1, so the result says nothing about the distance between the values.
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
    /// Also gives the distance in rough steps: 0 when equal, ±1 when the values are adjacent, ±2
    /// when further apart. For example, (5,3) gives 2 and (4,3) gives 1.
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

    /// <summary>
    /// The sign follows x - y, e.g. (7,3) gives 4.
    /// </summary>
    public override int CompareValues(T0 x, T0 y)
    {
        long num = x.ToInt64(CultureInfo.InvariantCulture);
        long num2 = y.ToInt64(CultureInfo.InvariantCulture);
        long diff = unchecked(num - num2);
        if ((num < num2) != (diff < 0) || diff > int.MaxValue || diff < int.MinValue)
        {
            return num < num2 ? int.MinValue : int.MaxValue;
        }
        return (int)diff;
    }

    public override T0 Offset(T0 value, int delta)
    {
        long result = value.ToInt64(CultureInfo.InvariantCulture) + (long)delta;
        return (T0)(object)result;
    }
}
