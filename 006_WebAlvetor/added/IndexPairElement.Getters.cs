// IndexPairElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class IndexPairElement {
	internal AtomicArrayElement<int> GetIndices() { if (Indices == null) { Indices = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42073366), true, AtomicTypes.Numbers); } return Indices; }
}
