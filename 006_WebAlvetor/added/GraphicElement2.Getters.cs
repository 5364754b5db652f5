using WebAlvetor.IG.Elements;

internal sealed partial class GraphicElement2 {
	internal RectangleElement GetBounds() { if (Bounds == null) { Bounds = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42024726), false, null); } return Bounds; }
	internal FrameElement GetHeader() { if (Header == null) { Header = GetElement<FrameElement>(ManifestStrings.ResolveString(-42024701), true, null); } return Header; }
	internal FrameElement GetFooter() { if (Footer == null) { Footer = GetElement<FrameElement>(ManifestStrings.ResolveString(-42024571), true, null); } return Footer; }
	internal FrameElement GetBody() { if (Body == null) { Body = GetElement<FrameElement>(ManifestStrings.ResolveString(-42024555), true, null); } return Body; }
	internal WebAlvetor.IG.Elements.Element GetSource() { if (Source == null) { Source = GetElement<WebAlvetor.IG.Elements.Element>(ManifestStrings.ResolveString(-42009552), false, global::ElementFactory.CreateElement); } return Source; }
	internal WebAlvetor.IG.Elements.Element GetLink() { if (Link == null) { Link = GetElement<WebAlvetor.IG.Elements.Element>(ManifestStrings.ResolveString(-42024504), false, global::ElementFactory.CreateElement); } return Link; }
	internal TypedArrayElement GetValues() { if (Values == null) { Values = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42024622), true, global::ElementFactory.CreateElement); } return Values; }
}
