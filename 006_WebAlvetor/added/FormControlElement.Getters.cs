using WebAlvetor.IG.Elements;

internal sealed partial class FormControlElement {
	internal ChainedElement mkx() { if (context == null) { context = GetElement<ChainedElement>(ManifestStrings.ResolveString(-42055035), false, null); } return context; }
	internal SimpleElement3 mkr() { if (content == null) { content = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return content; }
	internal Element mkt() { if (parentElement == null) { parentElement = GetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return parentElement; }
}
