// IntegerListElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class IntegerListElement {
	internal AtomicArrayElement<int> GetIntValues() { if (intValues == null) { intValues = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42055027), true, AtomicTypes.Numbers); } return intValues; }
}
