// SequenceElement3's element getters its Accept calls and the code no longer declares,
// written by the rule the element layer's other restored getters follow (see added/StyleRule.Getters.cs): each reads the
// key Accept announces right before it with Element.GetElement and caches the result in the field of that name and
// type; a reference is required where Accept ends the open block for an inline value; no factory for sealed element
// types, ElementFactory.CreateElement for Element-typed fields.
using WebAlvetor.IG.Elements;

internal sealed partial class SequenceElement3 {
	internal PairElement GetPairItem() { if (PairItem == null) { PairItem = GetElement<PairElement>(ManifestStrings.ResolveString(-42023771), true, null); } return PairItem; }
	internal TypedElement GetTypedItem() { if (TypedItem == null) { TypedItem = GetElement<TypedElement>(ManifestStrings.ResolveString(-42067257), true, null); } return TypedItem; }
	internal CaptionedElement GetCaptionedItem() { if (CaptionedItem == null) { CaptionedItem = GetElement<CaptionedElement>(ManifestStrings.ResolveString(-42030162), false, null); } return CaptionedItem; }
}
