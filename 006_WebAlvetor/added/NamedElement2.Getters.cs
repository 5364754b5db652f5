using WebAlvetor.IG.Elements;

internal sealed partial class NamedElement2 {
	internal SimpleElement3 GetContentElement() { if (contentElement == null) { contentElement = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42072705), false, global::ElementFactory.CreateListElement); } return contentElement; }
	internal Element GetParentElement() { if (parentElement == null) { parentElement = GetElement<Element>(ManifestStrings.ResolveString(-42020187), false, global::ElementFactory.CreateElement); } return parentElement; }
}
