using WebAlvetor.IG.Elements;

internal sealed partial class SequenceElement3 {
	internal PairElement GetPairItem() { if (PairItem == null) { PairItem = GetElement<PairElement>(ManifestStrings.ResolveString(-42023771), true, null); } return PairItem; }
	internal TypedElement GetTypedItem() { if (TypedItem == null) { TypedItem = GetElement<TypedElement>(ManifestStrings.ResolveString(-42067257), true, null); } return TypedItem; }
	internal CaptionedElement GetCaptionedItem() { if (CaptionedItem == null) { CaptionedItem = GetElement<CaptionedElement>(ManifestStrings.ResolveString(-42030162), false, null); } return CaptionedItem; }
}
