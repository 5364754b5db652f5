// Restored for the build: ElementBase2.BuildSourceKey returns ComposeKey(resource name, filter matrix), declared
// nowhere. Its comment: pattern elements with the same resource name and filter matrix get the same key. The writers
// look the key up among their elements, which they store under each renderer's digest (ImageMapWriter.AddFilter:
// TryGetValue(key) … elements.Add(b.GetDigest(), b)) and reference in their output by it, so the key is a digest:
// HashedNameBase's own digest maker (ComputeDigest, as UpdateDigest uses it) over the name followed by the six matrix
// elements, each after the '|' separator ParseState splits this class's state on, numbers in the invariant format.
using System.Text;

internal abstract partial class ElementBase2 {
	private static string ComposeKey(string name, AffineMatrix3 matrix) {
		StringBuilder key = new StringBuilder(name);
		double[] values = { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.OffsetX, matrix.OffsetY };
		foreach (double value in values) key.Append('|').Append(InvariantNumbers.FormatNumber(value));
		return ComputeDigest(key.ToString());
	}
}
