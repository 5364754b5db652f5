using WebAlvetor.IG.Elements;

internal sealed partial class FormField {
	internal ArrayValueElement GetHeader() { if (Header == null) { Header = GetElement<ArrayValueElement>(ManifestStrings.ResolveString(-42020485), true, null); } return Header; }
	internal ColorSpaceElement3 GetFooter() { if (Footer == null) { Footer = GetElement<ColorSpaceElement3>(ManifestStrings.ResolveString(-42020465), false, null); } return Footer; }
	internal ListElement2 GetBody() { if (Body == null) { Body = GetElement<ListElement2>(ManifestStrings.ResolveString(-42012468), false, null); } return Body; }
	internal Element GetContent() { if (Content == null) { Content = GetElement<Element>(ManifestStrings.ResolveString(-42020541), false, global::ElementFactory.CreateElement); } return Content; }
}
