// GroupElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal partial class GroupElement {
	internal Element GetChild() { if (childLink == null) { childLink = GetElement<Element>(ManifestStrings.ResolveString(-42072899), false, global::ElementFactory.CreateElement); } return childLink; }
	// The Element entry Accept reads as GetParent() right after its key (-42018322).
	internal new Element GetParent() { if (parentLink == null) { parentLink = GetElement<Element>(ManifestStrings.ResolveString(-42018322), false, global::ElementFactory.CreateElement); } return parentLink; }
}
