using WebAlvetor.IG.Elements;

internal sealed partial class ToggleField {
	internal ExplicitDestination GetDestination() { if (destination == null) { destination = GetElement<ExplicitDestination>(ManifestStrings.ResolveString(-42023758), false, null); } return destination; }
	internal SimpleElement3 GetContent() { if (content == null) { content = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return content; }
	internal Element GetSourceElement() { if (sourceElement == null) { sourceElement = GetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return sourceElement; }
}
