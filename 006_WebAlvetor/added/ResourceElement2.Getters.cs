using WebAlvetor.IG.Elements;

internal sealed partial class ResourceElement2 {
	internal RectangleElement Resource() { if (resourceRef == null) { resourceRef = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42045524), false, null); } return resourceRef; }
	internal SimpleElement2 FilterObject() { if (filterRef == null) { filterRef = GetElement<SimpleElement2>(ManifestStrings.ResolveString(-42023296), false, global::ElementFactory.CreateIndirectElement); } return filterRef; }
	// The ContainerElement2 entry Accept reads as Container() right after its key (-42022370).
	internal ContainerElement2 Container() { if (containerRef == null) { containerRef = GetElement<ContainerElement2>(ManifestStrings.ResolveString(-42022370), false, null); } return containerRef; }
}
