using WebAlvetor.IG.Elements;

internal sealed partial class ImageOverlayElement {
	internal AlignedElement GetAlignment() { if (Resource == null) { Resource = GetElement<AlignedElement>(ManifestStrings.ResolveString(-42045496), false, null); } return Resource; }
	internal Element GetContent() { if (WrappedElement == null) { WrappedElement = GetElement<Element>(ManifestStrings.ResolveString(-42071027), false, global::ElementFactory.CreateElement); } return WrappedElement; }
}
