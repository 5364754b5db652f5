// AttributedElement's entries as the form-field builders (ChartWidget, DictionaryElementHolder,
// PageLayerFactory, TransformedGroup, ActionReader) read and write them; each name is the one field of
// its element type in the class and its base PageElement2: SetRectangle/SetBounds = the
// RectangleElement entry (PageElement2's Frame; SetRect and sut there), GetAction/SetAction = the ActionElement entry (Border),
// GetSequence/SetSequence = the SequenceElement2 entry (PageElement2's Table). Setters store with
// Element.SetElement under the getter's key and flags. Left: GetStyle/GetSettings (no entry type has the
// setters the callers use on them), SetCurrentState (a string entry: name or string not shown).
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
