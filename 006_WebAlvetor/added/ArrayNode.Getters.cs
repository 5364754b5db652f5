// ArrayNode's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayNode {
	internal ArrayElement<SampleElement> GetChildren() { if (Children == null) { Children = GetArrayElement<SampleElement>(ManifestStrings.ResolveString(-42031694), false, true, false, global::ElementFactory.CreateElement); } return Children; }
	// The two number arrays Accept reads after announcing -42022955 / -42031188 (atomic arrays).
	internal AtomicArrayElement<double> GetFirstValues2() { if (FirstValues2 == null) { FirstValues2 = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42022955), true, AtomicTypes.Numbers); } return FirstValues2; }
	internal AtomicArrayElement<double> GetSecondValues2() { if (SecondValues2 == null) { SecondValues2 = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42031188), true, AtomicTypes.Numbers); } return SecondValues2; }
}
