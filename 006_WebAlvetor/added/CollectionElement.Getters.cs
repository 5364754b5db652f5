// CollectionElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class CollectionElement {
	internal AtomicArrayElement<int> GetIndexValues() { if (IndexValues == null) { IndexValues = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42026707), true, AtomicTypes.Numbers); } return IndexValues; }
	internal AtomicArrayElement<string> GetLabelValues() { if (LabelValues == null) { LabelValues = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42026698), true, AtomicTypes.Names); } return LabelValues; }
}
