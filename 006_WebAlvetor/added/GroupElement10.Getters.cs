// GroupElement10's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement10 {
	internal AtomicArrayElement<double> GetValues() { if (ValueSlots == null) { ValueSlots = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018245), true, AtomicTypes.Numbers); } return ValueSlots; }
	internal ArrayElement<SampleElement> GetChildren() { if (ChildSlots == null) { ChildSlots = GetArrayElement<SampleElement>(ManifestStrings.ResolveString(-42041916), false, true, false, global::ElementFactory.CreateElement); } return ChildSlots; }
}
