// SourceElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class SourceElement {
	internal AtomicArrayElement<string> GetItems() { if (ItemCache == null) { ItemCache = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42024209), true, AtomicTypes.Names); } return ItemCache; }
}
