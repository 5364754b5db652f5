// SampledFunction's element getters, which its Accept calls right after announcing each key and which the code no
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

internal sealed partial class SampledFunction {
	internal RectangleElement GetDomain() { if (domainArray == null) { domainArray = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42024726), false, null); } return domainArray; }
	internal GroupElement5 GetEncode() { if (encodeArray == null) { encodeArray = GetElement<GroupElement5>(ManifestStrings.ResolveString(-42022160), false, null); } return encodeArray; }
	internal GraphicElement2 GetMatrix() { if (matrix == null) { matrix = GetElement<GraphicElement2>(ManifestStrings.ResolveString(-42073340), true, null); } return matrix; }
	internal ContainerElement8 GetFlags() { if (flags == null) { flags = GetElement<ContainerElement8>(ManifestStrings.ResolveString(-42045604), false, null); } return flags; }
	internal AtomicArrayElement<double> GetSamples() { if (samples == null) { samples = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42031779), true, AtomicTypes.Numbers); } return samples; }
	internal DictElement<TypedArrayElement> GetEntries() { if (entries == null) { entries = GetDictElement<TypedArrayElement>(ManifestStrings.ResolveString(-42031710), false, global::ElementFactory.CreateElement); } return entries; }
	internal AtomicArrayElement<double> GetRange() { if (rangeArray == null) { rangeArray = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42031339), true, AtomicTypes.Numbers); } return rangeArray; }
	// The TypedArrayElement entry Accept reads as GetName() right after its key; it hides Element.GetName() (the
	// element's own string atom) for SampledFunction receivers only, and no SampledFunction receiver calls that one
	// (lead decision 3). Reference required: Accept ends the open block for an inline value.
	internal new TypedArrayElement GetName() { if (name == null) { name = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42031258), true, global::ElementFactory.CreateElement); } return name; }
}
