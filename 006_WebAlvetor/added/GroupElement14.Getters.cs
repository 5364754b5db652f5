using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement14 {
	internal LayerElement Content() { if (content == null) { content = GetElement<LayerElement>(ManifestStrings.ResolveString(-42070290), false, null); } return content; }
	// The Element entry Accept reads as this.Body() right after its key (-42067397).
	internal new Element Body() { if (body == null) { body = GetElement<Element>(ManifestStrings.ResolveString(-42067397), false, global::ElementFactory.CreateElement); } return body; }
}
