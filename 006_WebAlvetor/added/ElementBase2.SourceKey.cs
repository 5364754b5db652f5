using System.Text;

internal abstract partial class ElementBase2 {
	private static string ComposeKey(string name, AffineMatrix3 matrix) {
		StringBuilder key = new StringBuilder(name);
		double[] values = { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.OffsetX, matrix.OffsetY };
		foreach (double value in values) key.Append('|').Append(InvariantNumbers.FormatNumber(value));
		return ComputeDigest(key.ToString());
	}
}
