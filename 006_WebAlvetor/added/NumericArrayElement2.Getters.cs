// NumericArrayElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class NumericArrayElement2 {
	internal AtomicArrayElement<double> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Values; }
	// AxisGizmo's SetValues = the one number array (-42070798).
	internal void SetValues(System.Collections.Generic.IList<double> value) { Values = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), AtomicTypes.Numbers, GetValues(), value); }
}
