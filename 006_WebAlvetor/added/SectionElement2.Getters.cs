using WebAlvetor.IG.Elements;

internal sealed partial class SectionElement2 {
	internal ReferenceElement GetHeader() { if (Header == null) { Header = GetElement<ReferenceElement>(ManifestStrings.ResolveString(-42055035), true, null); } return Header; }
	internal StyleRule GetBodyContent() { if (BodyContent == null) { BodyContent = GetElement<StyleRule>(ManifestStrings.ResolveString(-42071027), true, null); } return BodyContent; }
	internal RectangleElement GetFooter() { if (Footer == null) { Footer = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42055027), false, null); } return Footer; }
	internal SectionElement2 GetLeft() { if (Left == null) { Left = GetElement<SectionElement2>(ManifestStrings.ResolveString(-42059125), true, null); } return Left; }
	internal SectionElement2 GetRight() { if (Right == null) { Right = GetElement<SectionElement2>(ManifestStrings.ResolveString(-42073366), true, null); } return Right; }
}
