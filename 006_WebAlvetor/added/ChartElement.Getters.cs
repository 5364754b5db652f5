using WebAlvetor.IG.Elements;

internal sealed partial class ChartElement {
	internal RectangleElement Content() { if (ContentElement == null) { ContentElement = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42026178), false, null); } return ContentElement; }
	internal SimpleElement3 Header() { if (HeaderElement == null) { HeaderElement = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return HeaderElement; }
	internal AtomicArrayElement<int> Dimensions() { if (DimensionValues == null) { DimensionValues = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42072690), true, AtomicTypes.Numbers); } return DimensionValues; }
	internal AtomicArrayElement<double> Bounds() { if (BoundsValues == null) { BoundsValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42026116), true, AtomicTypes.Numbers); } return BoundsValues; }
	internal AtomicArrayElement<double> Padding() { if (PaddingValues == null) { PaddingValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42067436), true, AtomicTypes.Numbers); } return PaddingValues; }
	internal AtomicArrayElement<double> Scale() { if (ScaleValues == null) { ScaleValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42019041), true, AtomicTypes.Numbers); } return ScaleValues; }
	internal ArrayElement<Element> Items() { if (ItemElements == null) { ItemElements = GetArrayElement<Element>(ManifestStrings.ResolveString(-42048983), false, true, false, global::ElementFactory.CreateElement); } return ItemElements; }
	internal AtomicArrayElement<int> Extent() { if (ExtentValues == null) { ExtentValues = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42026068), true, AtomicTypes.Numbers); } return ExtentValues; }
	internal AtomicArrayElement<int> Extra() { if (ExtraIndices == null) { ExtraIndices = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42026221), true, AtomicTypes.Numbers); } return ExtraIndices; }
	internal ArrayElement<Element> Tail() { if (TailElements == null) { TailElements = GetArrayElement<Element>(ManifestStrings.ResolveString(-42026236), false, true, false, global::ElementFactory.CreateElement); } return TailElements; }
}
