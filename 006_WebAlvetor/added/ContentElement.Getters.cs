using WebAlvetor.IG.Elements;

internal sealed partial class ContentElement {
	internal RectangleElement GetChildElement() { if (childElement == null) { childElement = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42045524), false, null); } return childElement; }
}
