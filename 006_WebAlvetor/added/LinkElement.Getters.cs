// LinkElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class LinkElement {
	internal Element GetLinkChild() { if (LinkChild == null) { LinkChild = GetElement<Element>(ManifestStrings.ResolveString(-42018322), false, global::ElementFactory.CreateElement); } return LinkChild; }
	internal Element GetLinkCaption() { if (LinkCaption == null) { LinkCaption = GetElement<Element>(ManifestStrings.ResolveString(-42072899), false, global::ElementFactory.CreateElement); } return LinkCaption; }
}
