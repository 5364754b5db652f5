using WebAlvetor.IG.Elements;

internal sealed partial class TemplateElement2 {
	internal TextPairElement GetCaption() { if (Caption == null) { Caption = GetElement<TextPairElement>(ManifestStrings.ResolveString(-42020842), false, null); } return Caption; }
	internal TextBlockElement GetScope() { if (Scope == null) { Scope = GetElement<TextBlockElement>(ManifestStrings.ResolveString(-42020790), false, null); } return Scope; }
	internal TextValueElement GetBinding() { if (Binding == null) { Binding = GetElement<TextValueElement>(ManifestStrings.ResolveString(-42020795), false, null); } return Binding; }
	internal RangeElement GetMarker() { if (Marker == null) { Marker = GetElement<RangeElement>(ManifestStrings.ResolveString(-42020778), false, null); } return Marker; }
	internal TextElement GetAnchor() { if (Anchor == null) { Anchor = GetElement<TextElement>(ManifestStrings.ResolveString(-42072736), false, null); } return Anchor; }
	internal StringListElement GetFrame() { if (Frame == null) { Frame = GetElement<StringListElement>(ManifestStrings.ResolveString(-42020691), false, null); } return Frame; }
	internal MarkupElement GetCursor() { if (Cursor == null) { Cursor = GetElement<MarkupElement>(ManifestStrings.ResolveString(-42020764), false, null); } return Cursor; }
	internal PdfAuxObject10 GetRegion() { if (Region == null) { Region = GetElement<PdfAuxObject10>(ManifestStrings.ResolveString(-42020680), false, null); } return Region; }
}
