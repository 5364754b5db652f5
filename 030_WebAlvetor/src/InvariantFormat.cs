/// <summary>
/// Formats numbers with the invariant culture, so the decimal separator never depends on the
/// current locale.
/// </summary>
internal static class InvariantFormat
{
    public static string ToInvariantString(int value)
    {
        return value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
    }

    public static string ToInvariantString(uint value)
    {
        return value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
    }

    public static string ToInvariantString(double value)
    {
        // Picks one of three format strings by magnitude. For example, 250 and -100 use the first,
        // 0.5 uses the second, and 5 and -99.9 use the third.
        return value.ToString(value >= 100.0 || value <= -100.0 ? StringTable.Get(1402606959) : value < 1.0 && value > -1.0 ? StringTable.Get(1402607006) : StringTable.Get(1402606977), System.Globalization.NumberFormatInfo.InvariantInfo);
    }
}
