// ImageElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ImageElement {
	internal Element GetFrameElement() { if (frameLink == null) { frameLink = GetElement<Element>(ManifestStrings.ResolveString(-42032070), false, global::ElementFactory.CreateElement); } return frameLink; }
	internal Element GetCaptionElement() { if (captionLink == null) { captionLink = GetElement<Element>(ManifestStrings.ResolveString(-42031128), false, global::ElementFactory.CreateElement); } return captionLink; }
}
