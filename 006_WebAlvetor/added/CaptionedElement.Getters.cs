// CaptionedElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class CaptionedElement {
	internal Element GetLinkedElement() { if (innerElement == null) { innerElement = GetElement<Element>(ManifestStrings.ResolveString(-42067397), false, global::ElementFactory.CreateElement); } return innerElement; }
}
