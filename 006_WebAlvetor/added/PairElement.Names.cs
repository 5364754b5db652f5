// PairElement's entries as the builder in NativeBackedList.cs reads and writes them; each name is the one field of its element
// type: GetHeader/SetHeader = the HeaderFooterElement entry, SetBody = the ContainerElement11 entry
// (GetTrailing; that builder hands it the section it filled). Setters store with Element.SetElement under the getter's key
// and flags; SetRect is PageElement2's.
using WebAlvetor.IG.Elements;

internal sealed partial class PairElement {
	internal void SetHeader(HeaderFooterElement value) { leading = SetElement<HeaderFooterElement>(ManifestStrings.ResolveString(-42022061), false, null, value); }
	internal void SetBody(ContainerElement11 value) { trailing = SetElement<ContainerElement11>(ManifestStrings.ResolveString(-42022883), false, null, value); }
}
