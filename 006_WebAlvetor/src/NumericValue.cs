/*
 * Holds a double and exposes it as a new NumberAtom on each GetAtom call, as a raw value, and as
 * text through FormatValue. FormatValue prints near-whole numbers with one format, and other
 * numbers with another format followed by trimming.
 */
using A = WebAlvetor.IG.Atoms;

internal sealed class NumericValue : AtomProvider {
	private double value;

	public NumericValue(double value) {
		this.value = value;
	}

	// -- Atom

	public override A.Atom GetAtom() {
		return new NumberAtom(value);
	}

	public override string ToString() {
		return FormatValue(value);
	}

	public double GetValue() {
		return value;
	}

	public static string FormatValue(double val) {
		if (double.IsNaN(val) || double.IsInfinity(val)) {
			return ManifestStrings.ResolveString(-42046743);
		}
		System.Globalization.NumberFormatInfo numberFormat = System.Globalization.NumberFormatInfo.InvariantInfo;
		double whole = System.Math.Truncate(val);
		// Truncation moves toward zero, so 2.0000003 passes this test but 2.9999999 does not,
		// since its truncation is 2.
		if ((val - whole) < 0.0000005 && val - whole > -0.0000005) {
			return whole.ToString(ManifestStrings.ResolveString(-42046161), numberFormat);
		}
		// Trailing zeros are removed, and then the invariant separator too if it ends up last.
		string left = val.ToString(ManifestStrings.ResolveString(-42046172), numberFormat).TrimEnd('0');
		string radix = numberFormat.NumberDecimalSeparator;
		return left.EndsWith(radix, System.StringComparison.Ordinal) ? left.Substring(0, left.Length - radix.Length) : left;
	}
}
