// Restored for the build: the number settings RuntimeSettings reads (declared in no copy; 015's EngineSettings reads the
// same seven values from an instance missing there too). Written from the callers so numbers pass as they are handed:
// - Digits: the places the writers round widths and font sizes to (Math.Round(value, Digits)); 15, the most Math.Round
//   takes (a double's decimal precision), so the rounding keeps the number.
// - Validate(count, options): SetCount "only validates the value; nothing is stored": a count Math.Round cannot take
//   (outside 0..15) answers the exception, any other none.
// - afss: the tolerance of the geometry tests (AlmostEquals, HasSkew, IsIdentity, NormalizeBounds, the clip and path
//   tests, all `Math.Abs(x) < tolerance` or `>= tolerance`): the smallest positive double, so only exact equals/zeros
//   count as equal/zero.
// - afst, LowerBound, UpperBound: the two bands NumberAtom.FormatNumber writes as fixed strings: empty (0), so every
//   number is written by its own digits.
// - FormatString: the number format of NumberAtom and the content writers: decimal digits with an optional point and
//   no exponent (a PDF number, ISO 32000-1 7.3.3), up to the 15 significant digits a double holds, no fixed rounding.
// - IsZero(d): RoundedRectangle draws a plain rectangle when both radii are zero, BoundsRect's test holds for all-zero
//   bounds: d within the tolerance above.
internal sealed class PrecisionRounding
{
    internal struct PrecisionOptions
    {
    }

    public static readonly PrecisionRounding Default = new PrecisionRounding();

    public readonly int Digits = 15;

    public readonly double afss = double.Epsilon;

    public readonly double afst = 0D;

    public readonly double LowerBound = 0D;

    public readonly double UpperBound = 0D;

    public readonly string FormatString = "0.###############";

    // Called by RuntimeSettings' static constructor; reading the class runs the initialiser above.
    public static void Warmup()
    {
    }

    public System.Exception Validate(int count, PrecisionOptions options)
    {
        if (count < 0 || count > 15)
            return new System.ArgumentOutOfRangeException(nameof(count));
        return null;
    }

    public bool IsZero(double d)
    {
        return System.Math.Abs(d) < afss;
    }
}
