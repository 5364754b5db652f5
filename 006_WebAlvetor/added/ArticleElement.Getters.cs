using WebAlvetor.IG.Elements;

internal sealed partial class ArticleElement {
	internal OffsetElement GetChild() { if (ChildElement == null) { ChildElement = GetElement<OffsetElement>(ManifestStrings.ResolveString(-42021684), false, null); } return ChildElement; }
}
