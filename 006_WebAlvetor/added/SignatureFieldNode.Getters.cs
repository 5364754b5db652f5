// SignatureFieldNode's element getters, which its Accept calls right after announcing each key and which the code no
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

internal sealed partial class SignatureFieldNode {
	internal PropertyElement2 GetProperties() { if (Properties == null) { Properties = GetElement<PropertyElement2>(ManifestStrings.ResolveString(-42071027), false, null); } return Properties; }
	internal ChildGroupElement GetChildren() { if (Children == null) { Children = GetElement<ChildGroupElement>(ManifestStrings.ResolveString(-42018415), false, null); } return Children; }
	internal Element GetContent() { if (Content == null) { Content = GetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return Content; }
	internal AtomicArrayElement<string> GetOptionValues() { if (OptionValues == null) { OptionValues = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42018329), true, AtomicTypes.Names); } return OptionValues; }
	// The last two Element entries, whose Accept locals are declared together (`Element auxiliary, additional;`), which
	// the scans missed: Element-typed, CreateElement (lead decision 2).
	internal Element GetAuxiliary() { if (Auxiliary == null) { Auxiliary = GetElement<Element>(ManifestStrings.ResolveString(-42018322), false, global::ElementFactory.CreateElement); } return Auxiliary; }
	internal Element GetAdditional() { if (Additional == null) { Additional = GetElement<Element>(ManifestStrings.ResolveString(-42072899), false, global::ElementFactory.CreateElement); } return Additional; }
}
