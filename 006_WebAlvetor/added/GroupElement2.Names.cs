// GroupElement2's entries as LinkBlock sets them: SetContent = its one Element entry (it is handed the
// HeaderFooterElement2 holder; the other entry is an ObjectGroupElement), SetParent(ObjectGroupElement) =
// its one ObjectGroupElement entry (LinkBlock adds the group to the root's children and sets the root here;
// the call compiled against Element's wrapper-parent setter: an overload of the entry's type). Setters
// store with Element.SetElement under the getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement2 {
	internal void SetContent(Element value) { container = SetElement<Element>(ManifestStrings.ResolveString(-42018067), false, null, value); }
	internal void SetParent(ObjectGroupElement value) { annotation = SetElement<ObjectGroupElement>(ManifestStrings.ResolveString(-42011870), true, null, value); }
}
