// ExponentialFunction's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ExponentialFunction {
	internal AtomicArrayElement<double> GetC0() { if (c0Array == null) { c0Array = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42074077), true, AtomicTypes.Numbers); } return c0Array; }
	internal AtomicArrayElement<double> GetC1() { if (c1Array == null) { c1Array = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42074064), true, AtomicTypes.Numbers); } return c1Array; }
}
