// SampledFunction2's element getters, which its Accept calls right after announcing each key and which the code no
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

internal sealed partial class SampledFunction2 {
	internal SampledFunction2 GetPrevious() { if (Header == null) { Header = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42008849), true, null); } return Header; }
	internal SampledFunction2 GetNext() { if (Footer == null) { Footer = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42070440), true, null); } return Footer; }
	internal SampledFunction2 GetFirst() { if (FirstItem == null) { FirstItem = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42019971), true, null); } return FirstItem; }
	internal SampledFunction2 GetLast() { if (LastItem == null) { LastItem = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42020549), true, null); } return LastItem; }
	internal Element GetDestination() { if (Body == null) { Body = GetElement<Element>(ManifestStrings.ResolveString(-42018501), false, global::ElementFactory.CreateElement); } return Body; }
	internal GroupElement15 GetAction() { if (ActionItem == null) { ActionItem = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42067397), false, global::ElementFactory.CreateElement); } return ActionItem; }
	internal Element GetStructure() { if (StructureItem == null) { StructureItem = GetElement<Element>(ManifestStrings.ResolveString(-42020606), true, global::ElementFactory.CreateElement); } return StructureItem; }
	internal AtomicArrayElement<double> GetColor() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Values; }
	// The Element entry Accept reads as GetParent() right after its key (-42010631), which compiled against Element's
	// wrapper parent: hidden for SampledFunction2 receivers (no subclass; none calls GetParent() for the wrapper
	// parent) (lead decision 3).
	internal new Element GetParent() { if (ParentItem == null) { ParentItem = GetElement<Element>(ManifestStrings.ResolveString(-42010631), false, global::ElementFactory.CreateElement); } return ParentItem; }
}
