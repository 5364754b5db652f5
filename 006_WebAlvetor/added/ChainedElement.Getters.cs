using WebAlvetor.IG.Elements;

internal sealed partial class ChainedElement {
	internal ChainedElement GetNextLink() { if (nextLink == null) { nextLink = GetElement<ChainedElement>(ManifestStrings.ResolveString(-42055035), false, null); } return nextLink; }
}
