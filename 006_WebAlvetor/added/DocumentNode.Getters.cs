// DocumentNode's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class DocumentNode {
	internal AtomicArrayElement<string> GetNames() { if (names == null) { names = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42018329), true, AtomicTypes.Names); } return names; }
	internal Element GetFirstChild() { if (firstChild == null) { firstChild = GetElement<Element>(ManifestStrings.ResolveString(-42018322), false, global::ElementFactory.CreateElement); } return firstChild; }
	internal Element GetLastChild() { if (lastChild == null) { lastChild = GetElement<Element>(ManifestStrings.ResolveString(-42072899), false, global::ElementFactory.CreateElement); } return lastChild; }
}
