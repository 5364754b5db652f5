// GradientElement2's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors). Each reads its key with Element.GetElement
// and caches the result in the field of that type, as the older copy's Element caches its one such field
// (030 ABCpdf11 Element.bkla): the fields are declared in the order Accept reads them, Accept uses the field
// itself right after the getter (SetVisitor) and the cache hook clears them. A reference is required
// where Accept ends the open block for an inline value (the case the older copy's reader reports). No
// factory for sealed element types (only that type can be built). Left: Element-typed and base-typed
// entries (ElementFactory has a dozen creators, most now uncalled, that the lost getters passed for such
// entries: which entry used which is not shown), arrays, atomic arrays, dictionaries and string values
// (their flags - two-way, single-value wrap, nulls, name/string - are not shown).
// GetSamples/GetVector/GetRange/GetColor (atomic arrays of numbers) added by igsweep with the flags of the one inline
// example, ValueElement.CreateGroupArray, as igelem's getters do (added/LayerElement.Getters.cs).
using WebAlvetor.IG.Elements;

internal sealed partial class GradientElement2 {
	internal TextElement6 GetExtension() { if (Extension == null) { Extension = GetElement<TextElement6>(ManifestStrings.ResolveString(-42045496), true, null); } return Extension; }
	internal WebAlvetor.IG.Elements.AtomicArrayElement<double> GetSamples() { if (Samples == null) { Samples = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009505), true, AtomicTypes.Numbers); } return Samples; }
	internal WebAlvetor.IG.Elements.AtomicArrayElement<double> GetVector() { if (Vector == null) { Vector = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070712), true, AtomicTypes.Numbers); } return Vector; }
	internal WebAlvetor.IG.Elements.AtomicArrayElement<int> GetRange() { if (Range == null) { Range = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42009566), true, AtomicTypes.Numbers); } return Range; }
	internal WebAlvetor.IG.Elements.AtomicArrayElement<double> GetColor() { if (Color == null) { Color = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Color; }
}
