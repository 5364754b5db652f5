using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement {
	internal ImageOverlayElement GetSource() { if (sourceRef == null) { sourceRef = GetElement<ImageOverlayElement>(ManifestStrings.ResolveString(-42070798), true, null); } return sourceRef; }
	// The Element entry Accept reads as this.GetParent() right after its key (-42029129).
	internal new Element GetParent() { if (parentElement == null) { parentElement = GetElement<Element>(ManifestStrings.ResolveString(-42029129), false, global::ElementFactory.CreateElement); } return parentElement; }
}
