using WebAlvetor.IG.Elements;

internal sealed partial class PairElement {
	internal HeaderFooterElement GetHeader() { if (leading == null) { leading = GetElement<HeaderFooterElement>(ManifestStrings.ResolveString(-42022061), false, null); } return leading; }
	internal ContainerElement11 GetTrailing() { if (trailing == null) { trailing = GetElement<ContainerElement11>(ManifestStrings.ResolveString(-42022883), false, null); } return trailing; }
}
