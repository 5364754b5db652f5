// ArrayDataElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayDataElement {
	internal AtomicArrayElement<double> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42064016), true, AtomicTypes.Numbers); } return Values; }
	internal AtomicArrayElement<double> GetWeights() { if (Weights == null) { Weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42064051), true, AtomicTypes.Numbers); } return Weights; }
	internal AtomicArrayElement<bool> GetFlags() { if (Flags == null) { Flags = GetAtomicArrayElement<bool>(ManifestStrings.ResolveString(-42063989), true, AtomicTypes.Booleans); } return Flags; }
	// The array Accept reads after -42041916.
	internal ArrayElement<SampleElement> GetElements() { if (Elements == null) { Elements = GetArrayElement<SampleElement>(ManifestStrings.ResolveString(-42041916), false, true, false, global::ElementFactory.CreateElement); } return Elements; }
}
