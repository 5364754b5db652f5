using WebAlvetor.IG.Elements;

internal sealed partial class AttributedElement {
	internal void SetAction(ActionElement value) { Border = SetElement<ActionElement>(ManifestStrings.ResolveString(-42030960), false, null, value); }
	internal void SetSequence(SequenceElement2 value) { Table = SetElement<SequenceElement2>(ManifestStrings.ResolveString(-42070976), false, null, value); }
}
