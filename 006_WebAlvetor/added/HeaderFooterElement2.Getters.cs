using WebAlvetor.IG.Elements;

internal sealed partial class HeaderFooterElement2 {
	internal FormElement3 GetBodyElement() { if (bodyElement == null) { bodyElement = GetElement<FormElement3>(ManifestStrings.ResolveString(-42071027), false, null); } return bodyElement; }
	internal LinkElement GetFooterElement() { if (footerElement == null) { footerElement = GetElement<LinkElement>(ManifestStrings.ResolveString(-42017275), false, null); } return footerElement; }
	internal AttributedElement2 GetHeadElement() { if (headElement == null) { headElement = GetElement<AttributedElement2>(ManifestStrings.ResolveString(-42070798), false, global::ElementFactory.CreateElement); } return headElement; }
	// SetField (LinkBlock: a SignatureFieldNode, an AttributedElement2) = the one AttributedElement2 entry.
	internal void SetField(AttributedElement2 value) { headElement = SetElement<AttributedElement2>(ManifestStrings.ResolveString(-42070798), false, null, value); }
}
