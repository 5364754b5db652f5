using WebAlvetor.IG.Elements;

internal sealed partial class HeaderFooterElement {
	internal ContainerElement7 GetHeader() { if (Header == null) { Header = GetElement<ContainerElement7>(ManifestStrings.ResolveString(-42030916), false, null); } return Header; }
	internal LabelledTextElement GetFooter() { if (Footer == null) { Footer = GetElement<LabelledTextElement>(ManifestStrings.ResolveString(-42030963), false, null); } return Footer; }
}
