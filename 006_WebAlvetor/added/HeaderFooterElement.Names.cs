// HeaderFooterElement's entries as other code reads and writes them under other names: each name pair is the one
// field of its element type (GetTextBlock/SetTextBlock = ContainerElement7; GetNote/SetNote = LabelledTextElement); the getter is the one Accept uses, setters store with Element.SetElement
// under that getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class HeaderFooterElement {
	internal ContainerElement7 GetTextBlock() { return GetHeader(); }
	internal void SetTextBlock(ContainerElement7 value) { Header = SetElement<ContainerElement7>(ManifestStrings.ResolveString(-42030916), false, null, value); }
	internal LabelledTextElement GetNote() { return GetFooter(); }
	internal void SetNote(LabelledTextElement value) { Footer = SetElement<LabelledTextElement>(ManifestStrings.ResolveString(-42030963), false, null, value); }
}
