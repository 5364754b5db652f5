// AttributeElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class AttributeElement {
	internal AtomicArrayElement<double> GetArrayValues() { if (ArrayValues == null) { ArrayValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42067397), true, AtomicTypes.Numbers); } return ArrayValues; }
}
