// DataElement's element getters, which its Accept calls right after announcing each key and which the code no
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

internal sealed partial class DataElement {
	internal TextElement6 GetNested() { if (Nested == null) { Nested = GetElement<TextElement6>(ManifestStrings.ResolveString(-42045496), true, null); } return Nested; }
	internal AtomicArrayElement<double> GetValuesX() { if (ValuesX == null) { ValuesX = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070976), true, AtomicTypes.Numbers); } return ValuesX; }
	internal AtomicArrayElement<double> GetValuesY() { if (ValuesY == null) { ValuesY = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009505), true, AtomicTypes.Numbers); } return ValuesY; }
	internal AtomicArrayElement<double> GetOffsets() { if (Offsets == null) { Offsets = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009427), true, AtomicTypes.Numbers); } return Offsets; }
	internal AtomicArrayElement<double> GetWeights() { if (Weights == null) { Weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070712), true, AtomicTypes.Numbers); } return Weights; }
	internal AtomicArrayElement<double> GetBounds() { if (Bounds == null) { Bounds = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009464), true, AtomicTypes.Numbers); } return Bounds; }
	internal AtomicArrayElement<double> GetRatios() { if (Ratios == null) { Ratios = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Ratios; }
}
