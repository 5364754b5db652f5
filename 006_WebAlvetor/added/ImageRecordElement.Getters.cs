// ImageRecordElement's element getters its Accept calls right after announcing each key and which the code no longer
// declares, written by the rule the element layer's other restored getters follow (see added/StyleRule.Getters.cs):
// each reads its key with Element.GetElement and caches the result in the field of that type, in declaration order
// (Descriptor, Body, Trailer); a reference is required for the descriptor (Accept ends the open block for an inline
// one); no factory for the sealed TypedElement/ContainerElement12, ElementFactory.CreateElement for the Element-typed
// Body. GetValues (an atomic array) is left: its flags are not shown.
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ImageRecordElement {
	internal TypedElement GetDescriptor() { if (Descriptor == null) { Descriptor = GetElement<TypedElement>(ManifestStrings.ResolveString(-42011999), true, null); } return Descriptor; }
	internal Element GetBody() { if (Body == null) { Body = GetElement<Element>(ManifestStrings.ResolveString(-42011984), false, global::ElementFactory.CreateElement); } return Body; }
	internal ContainerElement12 GetTrailer() { if (Trailer == null) { Trailer = GetElement<ContainerElement12>(ManifestStrings.ResolveString(-42012017), false, null); } return Trailer; }
	internal AtomicArrayElement<double> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42046231), true, AtomicTypes.Numbers); } return Values; }
}
