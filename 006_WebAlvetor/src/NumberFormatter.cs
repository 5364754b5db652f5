/*
 * Formats numbers with the invariant culture; doubles take one of three format strings chosen by
 * magnitude.
 */
using System.Globalization;

internal static class NumberFormatter
{
	public static string ToInvariantString(int value)
	{
		return value.ToString(NumberFormatInfo.InvariantInfo);
	}

	public static string ToInvariantString(uint value)
	{
		return value.ToString(NumberFormatInfo.InvariantInfo);
	}

	public static string ToInvariantString(double value)
	{
		string format;
		// Magnitudes of at least 100, below 1, and in between each get their own format; NaN fails
		// both tests and takes the last one.
		if (value >= 100d || value <= -100d)
			format = ManifestStrings.ResolveString(-42188554);
		else if (value < 1d && value > -1d)
			format = ManifestStrings.ResolveString(-42227449);
		else
			format = ManifestStrings.ResolveString(-42227446);
		return value.ToString(format, NumberFormatInfo.InvariantInfo);
	}
}
