using WebAlvetor.IG.Elements;

internal sealed partial class FormControlElement {
	internal ChainedElement GetContext() { if (context == null) { context = GetElement<ChainedElement>(ManifestStrings.ResolveString(-42055035), false, null); } return context; }
	internal SimpleElement3 GetContent() { if (content == null) { content = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return content; }
	internal Element GetParentElement() { if (parentElement == null) { parentElement = GetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return parentElement; }
}
