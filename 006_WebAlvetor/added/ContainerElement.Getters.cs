// ContainerElement's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors). Each reads its key with Element.GetElement
// and caches the result in the field of that type, as the older copy's Element caches its one such field
// (030 ABCpdf11 Element.bkla): the fields are declared in the order Accept reads them, Accept uses the field
// itself right after the getter (SetVisitor) and the cache hook clears them. A reference is required
// where Accept ends the open block for an inline value (the case the older copy's reader reports). No
// factory for sealed element types (only that type can be built). Left: Element-typed and base-typed
// entries (ElementFactory has a dozen creators, most now uncalled, that the lost getters passed for such
// entries: which entry used which is not shown), arrays, atomic arrays, dictionaries and string values
// (their flags - two-way, single-value wrap, nulls, name/string - are not shown).
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement {
	internal ImageOverlayElement GetSource() { if (sourceRef == null) { sourceRef = GetElement<ImageOverlayElement>(ManifestStrings.ResolveString(-42070798), true, null); } return sourceRef; }
	// The Element entry Accept reads as this.GetParent() right after its key (-42029129), which compiled against
	// Element's wrapper parent (silently wrong): hidden here for ContainerElement receivers (sealed; no other
	// ContainerElement receiver calls GetParent()), as AppearanceStream's (lead decision 3).
	internal new Element GetParent() { if (parentElement == null) { parentElement = GetElement<Element>(ManifestStrings.ResolveString(-42029129), false, global::ElementFactory.CreateElement); } return parentElement; }
}
