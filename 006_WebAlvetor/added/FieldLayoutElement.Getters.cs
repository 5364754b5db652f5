// FieldLayoutElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class FieldLayoutElement {
	internal AtomicArrayElement<int> GetIndices() { if (cachedValues == null) { cachedValues = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42072751), true, AtomicTypes.Numbers); } return cachedValues; }
}
