// BorderedAnnotation's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class BorderedAnnotation {
	internal AtomicArrayElement<double> GetCoordinates() { if (Coordinates == null) { Coordinates = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018245), true, AtomicTypes.Numbers); } return Coordinates; }
	// The array Accept reads after -42041916.
	internal ArrayElement<SampleElement> GetSamples() { if (Samples == null) { Samples = GetArrayElement<SampleElement>(ManifestStrings.ResolveString(-42041916), false, true, false, global::ElementFactory.CreateElement); } return Samples; }
}
