// LinkElement's element getters, which its Accept calls right after announcing each key and which the code no longer
// declares (the whole element layer lost these accessors): cached field of the entry's type (declaration order = Accept
// order), key = the one Accept announces before the call; Element entries built with ElementFactory.CreateElement (the
// rule of added/StyleRule.Getters.cs and the other *.Getters.cs files).
using WebAlvetor.IG.Elements;

internal sealed partial class LinkElement {
	internal Element GetLinkChild() { if (LinkChild == null) { LinkChild = GetElement<Element>(ManifestStrings.ResolveString(-42018322), false, global::ElementFactory.CreateElement); } return LinkChild; }
	internal Element GetLinkCaption() { if (LinkCaption == null) { LinkCaption = GetElement<Element>(ManifestStrings.ResolveString(-42072899), false, global::ElementFactory.CreateElement); } return LinkCaption; }
}
