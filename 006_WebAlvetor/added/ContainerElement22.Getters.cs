using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement22 {
	internal ItemListElement GetContentStyle() { if (contentStyle == null) { contentStyle = GetElement<ItemListElement>(ManifestStrings.ResolveString(-42012430), false, null); } return contentStyle; }
	internal ListElement2 GetContentFormat() { if (contentFormat == null) { contentFormat = GetElement<ListElement2>(ManifestStrings.ResolveString(-42012468), false, null); } return contentFormat; }
	internal DictElement<ColorSpaceElement2> GetChildElements() { if (childElements == null) { childElements = GetDictElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42012446), false, global::ElementFactory.CreateColorSpace); } return childElements; }
}
