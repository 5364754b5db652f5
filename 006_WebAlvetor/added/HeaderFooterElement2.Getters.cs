// HeaderFooterElement2's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors). Each reads its key with Element.GetElement
// and caches the result in the field of that type, as the older copy's Element caches its one such field
// (030 ABCpdf11 Element.bkla): the fields are declared in the order Accept reads them, Accept uses the field
// itself right after the getter (SetVisitor) and the cache hook clears them. A reference is required
// where Accept ends the open block for an inline value (the case the older copy's reader reports). No
// factory for sealed element types (only that type can be built). Left: Element-typed and base-typed
// entries (ElementFactory has a dozen creators, most now uncalled, that the lost getters passed for such
// entries: which entry used which is not shown), arrays, atomic arrays, dictionaries and string values
// (their flags - two-way, single-value wrap, nulls, name/string - are not shown).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class HeaderFooterElement2 {
	internal FormElement3 GetBodyElement() { if (bodyElement == null) { bodyElement = GetElement<FormElement3>(ManifestStrings.ResolveString(-42071027), false, null); } return bodyElement; }
	internal LinkElement GetFooterElement() { if (footerElement == null) { footerElement = GetElement<LinkElement>(ManifestStrings.ResolveString(-42017275), false, null); } return footerElement; }
	internal AttributedElement2 GetHeadElement() { if (headElement == null) { headElement = GetElement<AttributedElement2>(ManifestStrings.ResolveString(-42070798), false, global::ElementFactory.CreateElement); } return headElement; }
	// SetField (LinkBlock: a SignatureFieldNode, an AttributedElement2) = the one AttributedElement2 entry.
	internal void SetField(AttributedElement2 value) { headElement = SetElement<AttributedElement2>(ManifestStrings.ResolveString(-42070798), false, null, value); }
}
