/*
 * Converts lengths in points to EMU, twips and half-points at 12700, 20 and 2 per point, rounding
 * with Math.Round. An instance only carries a page height, 792 unless one is given.
 */
using System;

#nullable enable

internal sealed class UnitConverter
{
    public readonly double defaultHeight = 792.0;

    public UnitConverter()
    {
    }

    public UnitConverter(double sizeY)
    {
        defaultHeight = sizeY;
    }

    public static double GetTolerance()
    {
        return 1.0 / 40.0;
    }

    public static bool IsWithinTolerance(double val)
    {
        // Inclusive band of plus or minus 0.025 around zero.
        return val <= GetTolerance() && val >= 0.0 - GetTolerance();
    }

    public static long ToEmu(double val)
    {
        return (long)Math.Round(val * 12700.0);
    }

    public static ulong ToUnsignedTwips(double val)
    {
        // Negative results are clamped to 0 before the cast: -3 points gives 0.
        return (ulong)Math.Max(0.0, Math.Round(val * 20.0));
    }

    public static long ToTwips(double val)
    {
        return (long)Math.Round(val * 20.0);
    }

    public static ulong ToUnsignedHalfPoints(double val)
    {
        return (ulong)Math.Max(0.0, Math.Round(val * 2.0));
    }

    public static long ToHalfPoints(double val)
    {
        return (long)Math.Round(val * 2.0);
    }
}
