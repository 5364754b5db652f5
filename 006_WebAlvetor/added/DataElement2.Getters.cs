// DataElement2's element getters, which its Accept calls right after announcing each key and which the code no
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

internal sealed partial class DataElement2 {
	internal TextElement6 GetSource() { if (Source == null) { Source = GetElement<TextElement6>(ManifestStrings.ResolveString(-42045496), true, null); } return Source; }
	internal AtomicArrayElement<double> GetMinimums() { if (Minimums == null) { Minimums = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070976), true, AtomicTypes.Numbers); } return Minimums; }
	internal AtomicArrayElement<double> GetMaximums() { if (Maximums == null) { Maximums = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009505), true, AtomicTypes.Numbers); } return Maximums; }
	internal AtomicArrayElement<double> GetOffsets() { if (Offsets == null) { Offsets = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009516), true, AtomicTypes.Numbers); } return Offsets; }
	internal AtomicArrayElement<double> GetScales() { if (Scales == null) { Scales = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009427), true, AtomicTypes.Numbers); } return Scales; }
	internal AtomicArrayElement<double> GetGains() { if (Gains == null) { Gains = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009414), true, AtomicTypes.Numbers); } return Gains; }
	internal AtomicArrayElement<double> GetBiases() { if (Biases == null) { Biases = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070712), true, AtomicTypes.Numbers); } return Biases; }
	internal AtomicArrayElement<double> GetThresholds() { if (Thresholds == null) { Thresholds = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009421), true, AtomicTypes.Numbers); } return Thresholds; }
	internal AtomicArrayElement<double> GetTolerances() { if (Tolerances == null) { Tolerances = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009464), true, AtomicTypes.Numbers); } return Tolerances; }
	internal AtomicArrayElement<double> GetRanges() { if (Ranges == null) { Ranges = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Ranges; }
}
