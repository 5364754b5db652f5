using System;

internal static class NumericHelper
{
    // DoubleIsZeroRelativeToOne.
    public static bool IsNearZero(double value)
    {
        return value >= -0.0000000000000002220446049250313 && value <= 0.0000000000000002220446049250313;
    }

    // DoubleIsZero: double.Epsilon is the smallest positive subnormal, so this is effectively an exact zero test.
    public static bool IsNearZeroSubnormal(double value)
    {
        return value >= -double.Epsilon && value <= double.Epsilon;
    }

    // DoubleIsOne.
    public static bool IsNearOne(double value)
    {
        return value >= 0.9999999999999998 && value <= 1.0000000000000002;
    }

    // A three-way comparison that counts values within DoubleEpsilon of each other (relative to the
    // larger magnitude) as equal; values of opposite sign are never equal.
    public static int CompareApproximate(double v0, double v1)
    {
        if (v0 == v1)
        {
            return 0;
        }
        if (v0 > 0)
        {
            if (v1 < 0)
            {
                return 1;
            }
            if (v1 == 0)
            {
                return IsNearZeroSubnormal(v0) ? 0 : 1;
            }
            if (v0 >= v1)
            {
                return (Math.Abs(v0 - v1) / v0 <= 0.0000000000000002220446049250313) ? 0 : 1;
            }
            if (v0 < v1)
            {
                return (Math.Abs(v0 - v1) / v1 <= 0.0000000000000002220446049250313) ? 0 : -1;
            }
            return 1;
        }
        else if (v0 < 0)
        {
            if (v1 > 0)
            {
                return -1;
            }
            if (v1 == 0)
            {
                return IsNearZeroSubnormal(v0) ? 0 : -1;
            }
            if (v0 <= v1)
            {
                return ((v0 - v1) / v0 <= 0.0000000000000002220446049250313) ? 0 : -1;
            }
            if (v0 > v1)
            {
                return ((v1 - v0) / v1 <= 0.0000000000000002220446049250313) ? 0 : 1;
            }
            return 1;
        }
        else
        {
            if (v0 == 0)
            {
                if (!IsNearZeroSubnormal(v1))
                {
                    return (v1 > 0) ? -1 : 1;
                }
                return 0;
            }
            else
            {
                return (double.IsNaN(v1)) ? 0 : -1;
            }
        }
    }

    public static bool IsFiniteValue(double value) => MathUtil.IsFiniteValue(value);

    // ClampToByte(double): adds 0.5 before the truncating cast; NaN gives 0.
    public static byte ClampToByte(double value)
    {
        return (value >= 255) ? (byte)255 : ((value > 0) ? (byte)(value + 0.5) : (byte)0);
    }

    // ClampToInt32(double).
    public static int ClampToInt32(double value)
    {
        return (value >= 0x7fffffff) ? 0x7fffffff : ((value <= int.MinValue) ? (-0x7fffffff - 1) : (double.IsNaN(value) ? 0 : (int)Math.Round(value)));
    }

    // ClampToInt31(double).
    public static int ClampToInt31(double value)
    {
        return (value >= 1073741823) ? 1073741823 : ((value <= -1073741824) ? (-1073741824) : (double.IsNaN(value) ? 0 : (int)Math.Round(value)));
    }

    // ClampToInt16(double).
    public static short ClampToShort(double value)
    {
        return (value >= 32767) ? (short)32767 : ((value <= -32768) ? (short)(-32768) : (double.IsNaN(value) ? (short)0 : (short)Math.Round(value)));
    }

    // ClampToUInt16(Int64).
    public static ushort ClampToUShort(long value)
    {
        return (value >= 65535) ? (ushort)65535 : ((value <= 0) ? (ushort)0 : (ushort)value);
    }

    // ClampToUInt16(double): rounds with Math.Round (banker's rounding), unlike ClampToByte's add-half; NaN gives 0.
    public static ushort ClampToUShort(double value)
    {
        return (value >= 65535) ? (ushort)65535 : ((value > 0) ? (ushort)Math.Round(value) : (ushort)0);
    }

    // ClampToInt17(double) (PackedBitWriter.WriteClamped17).
    public static int ClampToInt17(double value)
    {
        return (value >= 65535) ? 65535 : ((value <= -65536) ? (-65536) : (double.IsNaN(value) ? 0 : (int)Math.Round(value)));
    }

    // ClampToInt15(double) (PackedBitWriter.WriteClamped15).
    public static int ClampToInt15(double value)
    {
        return (value >= 16383) ? 16383 : ((value <= -16384) ? (-16384) : (double.IsNaN(value) ? 0 : (int)Math.Round(value)));
    }

    // ClampToInt(double, bitCount): saturates to a signed range of bitCount bits (1..31).
    public static int ClampToBits(double value, int bitCount)
    {
        int minValue = -(1 << (bitCount - 1));
        int maxValue = (1 << (bitCount - 1)) - 1;
        return (value >= maxValue) ? maxValue : ((value <= minValue) ? minValue : (double.IsNaN(value) ? 0 : (int)Math.Round(value)));
    }

    // ClampWithinNonNegativeUnit.
    public static double ClampToUnit(double value)
    {
        return (value >= 1) ? 1 : ((value > 0) ? value : 0);
    }

    // ClampWithinUnit(v, scale): maps -scale..scale onto -1..1 (the script's colour transform percentages with scale
    // 100 and offsets with scale 255, the inverse of ReadColorChannels' 100·factor / 255·offset).
    public static double NormalizeByMagnitude(double value, int scale)
    {
        if (value >= scale) return 1.0;
        if (value <= -scale) return -1.0;
        if (double.IsNaN(value)) return 0.0;
        return value / scale;
    }

    // GetMaxForBitCount: keeps the value of greatest magnitude seen so far (callers start with the first value and its
    // magnitude, or zeros); an equal positive value replaces a negative one of the same magnitude.
    public static void TrackExtremum(ref double maxValue, ref double absMaxValue, double value)
    {
        double absValue = Math.Abs(value);
        if ((absValue > absMaxValue && absValue < double.PositiveInfinity) || value == absMaxValue || double.IsNaN(maxValue))
        {
            absMaxValue = absValue;
            maxValue = value;
        }
    }

    // GetBitCount(v, absV): signed bits needed to hold v; zero, infinity and NaN take 1.
    public static double CeilingLog2Scale(double value, double absValue)
    {
        if (!(absValue < double.PositiveInfinity) || !(absValue > 0))
        {
            return 1;
        }
        double log2 = Math.Log(absValue, 2);
        double log2Floor = Math.Ceiling(log2);
        return (value > 0 && (Math.Truncate(log2) == log2)) ? (2 + log2Floor) : (1 + log2Floor);
    }

    // GetBitCountUnsigned(absV): unsigned bits for absV; zero, infinity and NaN take 0.
    public static double CeilingLog2(double absValue)
    {
        if (!(absValue < double.PositiveInfinity) || !(absValue > 0))
        {
            return 0;
        }
        double log2 = Math.Log(absValue, 2);
        double log2Floor = Math.Ceiling(log2);
        return (Math.Truncate(log2) == log2) ? (1 + log2Floor) : (log2Floor);
    }

    // Offset(IntPtr, long): the address offset bytes past the pointer.
    public static nint OffsetPointer(nint pointer, long offset)
    {
        return (IntPtr.Size > 4) ? new IntPtr(pointer.ToInt64() + offset) : new IntPtr(pointer.ToInt32() + (int)offset);
    }

    // GetRotation(m00, m01, m10, m11): the rotation angles of the two matrix axes averaged, each weighted by its
    // length, so a collapsed axis counts little; a zero matrix gives 0.
    public static double WeightedPhase(double m00, double m01, double m10, double m11)
    {
        double length0 = Math.Sqrt(m00 * m00 + m01 * m01);
        double length1 = Math.Sqrt(m10 * m10 + m11 * m11);
        double totalLength = length0 + length1;
        double angle0 = Math.Atan2(m01, m00);
        double angle1 = Math.Atan2(-m10, m11);
        if (angle1 - angle0 > Math.PI)
        {
            angle1 -= 2 * Math.PI;
        }
        else if (angle0 - angle1 > Math.PI)
        {
            angle1 += 2 * Math.PI;
        }
        double rotation = (totalLength == 0) ? 0 : (
            (length0 * angle0
            + length1 * angle1)
            / totalLength
        );
        return (rotation > Math.PI) ? rotation - 2 * Math.PI : ((rotation <= -Math.PI) ? rotation + 2 * Math.PI : rotation);
    }
}
