using WebAlvetor.IG.Elements;

internal sealed partial class PageContentElement {
	internal ChartElement GetChildElement() { if (childElement == null) { childElement = GetElement<ChartElement>(ManifestStrings.ResolveString(-42021763), false, null); } return childElement; }
	internal ContainerElement9 GetChildContent() { if (childContent == null) { childContent = GetElement<ContainerElement9>(ManifestStrings.ResolveString(-42021813), false, null); } return childContent; }
}
