// NumericArrayElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

sealed partial class NumericArrayElement {
	internal AtomicArrayElement<double> GetDoubleValues() { if (doubleItems == null) { doubleItems = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018245), true, AtomicTypes.Numbers); } return doubleItems; }
	internal ArrayElement<SampleElement> GetStyleValues() { if (styleItems == null) { styleItems = GetArrayElement<SampleElement>(ManifestStrings.ResolveString(-42041916), false, true, false, global::ElementFactory.CreateElement); } return styleItems; }
}
