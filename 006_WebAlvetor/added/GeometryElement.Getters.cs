// GeometryElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class GeometryElement {
	internal AtomicArrayElement<double> GetSamples() { if (Samples == null) { Samples = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42064016), true, AtomicTypes.Numbers); } return Samples; }
	internal AtomicArrayElement<double> GetSamplePair() { if (SamplePair == null) { SamplePair = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42064051), true, AtomicTypes.Numbers); } return SamplePair; }
	internal ArrayElement<SampleElement> GetSubElements() { if (SubElements == null) { SubElements = GetArrayElement<SampleElement>(ManifestStrings.ResolveString(-42041916), false, true, false, global::ElementFactory.CreateElement); } return SubElements; }
	internal AtomicArrayElement<bool> GetToggles() { if (Toggles == null) { Toggles = GetAtomicArrayElement<bool>(ManifestStrings.ResolveString(-42063989), true, AtomicTypes.Booleans); } return Toggles; }
}
