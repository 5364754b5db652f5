// The number settings RuntimeSettings reads.
internal sealed class PrecisionRounding
{
    internal struct PrecisionOptions
    {
    }

    public static readonly PrecisionRounding Default = new PrecisionRounding();

    public readonly int Digits = 15;

    public readonly double Epsilon = double.Epsilon;

    public readonly double OffsetX = 0D;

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
        return System.Math.Abs(d) < Epsilon;
    }
}
