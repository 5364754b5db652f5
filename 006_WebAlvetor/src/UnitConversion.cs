internal static class UnitConversion
{
    /// <summary>
    /// Tolerance of 1e-9 absorbs floating-point noise; 5e-10 counts as zero.
    /// </summary>
    public static bool IsPositive(double a)
    {
        return a > 1E-09;
    }

    public static bool IsNonZero(double a)
    {
        return a > 1E-09 || a < -1E-09;
    }

    public static bool IsDifferent(double a, double b)
    {
        return IsNonZero(a - b);
    }

    /// <summary>
    /// Returns points per unit as the fraction b/e: pixel 72/96 (96 dpi), inch 72/1, document 6/25
    /// (300 per inch), millimetre 360/127 (25.4 per inch).
    /// </summary>
    private static void GetPointsPerUnit(NativeGraphicsUnit a, out int b, out int e)
    {
        switch (a)
        {
            case NativeGraphicsUnit.World:
            case NativeGraphicsUnit.Display:
            case NativeGraphicsUnit.Pixel:
                b = 72;
                e = 96;
                break;
            case NativeGraphicsUnit.Inch:
                b = 72;
                e = 1;
                break;
            case NativeGraphicsUnit.Document:
                b = 6;
                e = 25;
                break;
            case NativeGraphicsUnit.Millimeter:
                b = 360;
                e = 127;
                break;
            default:
                b = 1;
                e = 1;
                break;
        }
    }

    private static bool AreEquivalent(NativeGraphicsUnit a, NativeGraphicsUnit b)
    {
        // Display and Pixel are treated as the same unit.
        return a == b || ((a == NativeGraphicsUnit.Display || a == NativeGraphicsUnit.Pixel) && (b == NativeGraphicsUnit.Display || b == NativeGraphicsUnit.Pixel));
    }

    public static double ConvertLength(NativeGraphicsUnit a, NativeGraphicsUnit b, double e)
    {
        if (AreEquivalent(a, b))
        {
            return e;
        }
        // World as the target returns the value unchanged.
        if (b == NativeGraphicsUnit.World)
        {
            return e;
        }
        GetPointsPerUnit(a, out var b2, out var e2);
        if (b == NativeGraphicsUnit.Point)
        {
            return e * b2 / e2;
        }
        GetPointsPerUnit(b, out var b3, out var e3);
        // Goes through points: 10 mm to inches is 10*360*1/(127*72) = 0.3937.
        return e * b2 * e3 / (e2 * (double)b3);
    }

    /// <summary>
    /// Like ConvertLength, but pixel and display use the resolution e instead of 96: 96 pixels at
    /// 192 dpi gives 96*72/192 = 36 points.
    /// </summary>
    public static double ConvertWithResolution(NativeGraphicsUnit a, NativeGraphicsUnit b, double e, double g)
    {
        if (AreEquivalent(a, b) || a == NativeGraphicsUnit.World)
        {
            return g;
        }
        if (b == NativeGraphicsUnit.World)
        {
            return g;
        }
        if (b == NativeGraphicsUnit.Point)
        {
            if (a == NativeGraphicsUnit.Display || a == NativeGraphicsUnit.Pixel)
            {
                return g * 72.0 / e;
            }
            GetPointsPerUnit(a, out var b2, out var e2);
            return g * b2 / e2;
        }
        GetPointsPerUnit(a, out var b3, out var e3);
        if (b == NativeGraphicsUnit.Display || b == NativeGraphicsUnit.Pixel)
        {
            // Converts to points, then to pixels at resolution e: 1 inch at 300 dpi gives 300.
            return g * b3 * e / (e3 * 72.0);
        }
        GetPointsPerUnit(b, out var b4, out var e4);
        if (a == NativeGraphicsUnit.Display || a == NativeGraphicsUnit.Pixel)
        {
            return g * 72.0 * e4 / (e * b4);
        }
        return g * b3 * e4 / (e3 * (double)b4);
    }
}
