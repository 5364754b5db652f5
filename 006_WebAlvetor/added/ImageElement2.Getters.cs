using WebAlvetor.IG.Elements;

internal sealed partial class ImageElement2 {
	internal ImageElement2 GetParentElement() { if (parentElement == null) { parentElement = GetElement<ImageElement2>(ManifestStrings.ResolveString(-42045480), true, null); } return parentElement; }
	internal PageContentElement GetFontResource() { if (fontResource == null) { fontResource = GetElement<PageContentElement>(ManifestStrings.ResolveString(-42023221), false, null); } return fontResource; }
	internal ContainerElement2 GetPattern() { if (pattern == null) { pattern = GetElement<ContainerElement2>(ManifestStrings.ResolveString(-42022370), false, null); } return pattern; }
	internal ColorSpaceElement2 GetContentStream() { if (contentStream == null) { contentStream = GetElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42065587), false, global::ElementFactory.CreateColorSpace); } return contentStream; }
	internal SimpleElement2 GetColorSpace() { if (colorSpace == null) { colorSpace = GetElement<SimpleElement2>(ManifestStrings.ResolveString(-42023296), false, global::ElementFactory.CreateIndirectElement); } return colorSpace; }
	internal Element GetSourceElement() { if (sourceElement == null) { sourceElement = GetElement<Element>(ManifestStrings.ResolveString(-42045443), false, global::ElementFactory.CreateElement); } return sourceElement; }
	internal AtomicArrayElement<double> GetFilterValues() { if (filterValues == null) { filterValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018245), true, AtomicTypes.Numbers); } return filterValues; }
	internal ArrayElement<OptionalFlagElement> GetItemArray() { if (itemArray == null) { itemArray = GetArrayElement<OptionalFlagElement>(ManifestStrings.ResolveString(-42018252), false, true, false, null); } return itemArray; }
	internal Element GetColorElement() { if (colorElement == null) { colorElement = GetElement<Element>(ManifestStrings.ResolveString(-42070047), false, global::ElementFactory.CreateElement); } return colorElement; }
	internal AtomicArrayElement<double> GetDecodeValues() { if (decodeValues == null) { decodeValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42023470), true, AtomicTypes.Numbers); } return decodeValues; }
}
