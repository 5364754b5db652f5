// HeaderFooterElement's entry setters: each stores with Element.SetElement under its getter's key and flags
// (SetTextBlock: GetHeader's; SetNote: GetFooter's).
using WebAlvetor.IG.Elements;

internal sealed partial class HeaderFooterElement {
	internal void SetTextBlock(ContainerElement7 value) { Header = SetElement<ContainerElement7>(ManifestStrings.ResolveString(-42030916), false, null, value); }
	internal void SetNote(LabelledTextElement value) { Footer = SetElement<LabelledTextElement>(ManifestStrings.ResolveString(-42030963), false, null, value); }
}
