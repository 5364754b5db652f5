// ListElement4's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors). Each reads its key with Element.GetElement
// and caches the result in the field of that type, as the older copy's Element caches its one such field
// (030 ABCpdf11 Element.bkla): the fields are declared in the order Accept reads them, Accept uses the field
// itself right after the getter (SetVisitor) and the cache hook clears them. A reference is required
// where Accept ends the open block for an inline value (the case the older copy's reader reports). No
// factory for sealed element types (only that type can be built). Left: Element-typed and base-typed
// entries (ElementFactory has a dozen creators, most now uncalled, that the lost getters passed for such
// entries: which entry used which is not shown), arrays, atomic arrays, dictionaries and string values
// (their flags - two-way, single-value wrap, nulls, name/string - are not shown).
// Base-typed entries are built by the one ElementFactory creator that builds exactly that type's subclasses
// (SimpleElement3: CreateListElement, as GroupElement20/ElementArray build SimpleElement3 values;
// SimpleElement2: CreateIndirectElement; StyledElement: CreateNamedElement; ColorSpaceElement2: CreateColorSpace).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ListElement4 {
	internal SimpleElement3 GetPrefix() { if (Prefix == null) { Prefix = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return Prefix; }
	internal AtomicArrayElement<string> GetNames() { if (Names == null) { Names = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42008893), true, AtomicTypes.Names); } return Names; }
}
