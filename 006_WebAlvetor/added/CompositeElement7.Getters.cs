// CompositeElement7's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class CompositeElement7 {
	internal ArrayElement<ResourceLinkElement> GetItems() { if (Items == null) { Items = GetArrayElement<ResourceLinkElement>(ManifestStrings.ResolveString(-42019902), false, true, false, null); } return Items; }
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42019879), false, true, false, global::ElementFactory.CreateElement); } return Children; }
}
