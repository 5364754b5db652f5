using WebAlvetor.IG.Elements;

internal sealed partial class LabeledContentElement {
	internal SimpleElement3 GetContent() { if (Content == null) { Content = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return Content; }
}
