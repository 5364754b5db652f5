// HeaderFooterElement's entry setters: each stores with Element.SetElement under its getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class HeaderFooterElement {
	internal void SetHeader(ContainerElement7 value) { Header = SetElement<ContainerElement7>(ManifestStrings.ResolveString(-42030916), false, null, value); }
	internal void SetFooter(LabelledTextElement value) { Footer = SetElement<LabelledTextElement>(ManifestStrings.ResolveString(-42030963), false, null, value); }
}
