// SampleElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal partial class SampleElement {
	internal AtomicArrayElement<double> GetFirstValues() { if (FirstValues == null) { FirstValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42064051), true, AtomicTypes.Numbers); } return FirstValues; }
	internal AtomicArrayElement<double> GetSecondValues() { if (SecondValues == null) { SecondValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42064412), true, AtomicTypes.Numbers); } return SecondValues; }
}
