// ValuesElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ValuesElement {
	internal AtomicArrayElement<double> GetValues() { if (DoubleArray == null) { DoubleArray = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018245), true, AtomicTypes.Numbers); } return DoubleArray; }
	internal ArrayElement<SampleElement> GetItems() { if (ItemArray == null) { ItemArray = GetArrayElement<SampleElement>(ManifestStrings.ResolveString(-42041916), false, true, false, global::ElementFactory.CreateElement); } return ItemArray; }
}
