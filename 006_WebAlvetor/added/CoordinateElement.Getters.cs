// CoordinateElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class CoordinateElement {
	internal AtomicArrayElement<double> GetXValues() { if (XValues == null) { XValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42064051), true, AtomicTypes.Numbers); } return XValues; }
	internal AtomicArrayElement<double> GetYValues() { if (YValues == null) { YValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42045357), true, AtomicTypes.Numbers); } return YValues; }
	internal ArrayElement<SampleElement> GetPoints() { if (Points == null) { Points = GetArrayElement<SampleElement>(ManifestStrings.ResolveString(-42041916), false, true, false, global::ElementFactory.CreateElement); } return Points; }
}
