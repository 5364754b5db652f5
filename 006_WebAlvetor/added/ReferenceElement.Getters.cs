// ReferenceElement's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors). Each reads its key with Element.GetElement
// and caches the result in the field of that type, as the older copy's Element caches its one such field
// (030 ABCpdf11 Element.bkla): the fields are declared in the order Accept reads them, Accept uses the field
// itself right after the getter (SetVisitor) and the cache hook clears them. A reference is required
// where Accept ends the open block for an inline value (the case the older copy's reader reports). No
// factory for sealed element types (only that type can be built). Left: Element-typed and base-typed
// entries (ElementFactory has a dozen creators, most now uncalled, that the lost getters passed for such
// entries: which entry used which is not shown), arrays, atomic arrays, dictionaries and string values
// (their flags - two-way, single-value wrap, nulls, name/string - are not shown).
// The keys are the literal strings this class's Accept and GetKeyKind use.
using WebAlvetor.IG.Elements;

internal sealed partial class ReferenceElement {
	internal SectionElement2 GetInnerElement() { if (innerElement == null) { innerElement = GetElement<SectionElement2>("ElseIf", true, null); } return innerElement; }
	internal DocumentInfoElement GetOuterElement() { if (outerElement == null) { outerElement = GetElement<DocumentInfoElement>("StartProc", false, null); } return outerElement; }
}
