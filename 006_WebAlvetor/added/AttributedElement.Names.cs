using WebAlvetor.IG.Elements;

internal sealed partial class AttributedElement {
	internal void SetRectangle(RectangleElement value) { SetRect(value); }
	internal void SetBounds(RectangleElement value) { SetRect(value); }
	internal ActionElement GetAction() { return GetBorder(); }
	internal void SetAction(ActionElement value) { Border = SetElement<ActionElement>(ManifestStrings.ResolveString(-42030960), false, null, value); }
	internal SequenceElement2 GetSequence() { return GetTable(); }
	internal void SetSequence(SequenceElement2 value) { Table = SetElement<SequenceElement2>(ManifestStrings.ResolveString(-42070976), false, null, value); }
	// GetStyle/GetSettings (ChartWidget, TransformedGroup: each sets a new ActionElement with SetAction and then sets
	// colours/caption on GetStyle()/GetSettings()) = the same ActionElement entry (the widget's appearance
	// characteristics).
	internal ActionElement GetStyle() { return GetAction(); }
	internal ActionElement GetSettings() { return GetAction(); }
}
