using WebAlvetor.IG.Elements;

sealed partial class CompositeElement {
	internal ConfigElement2 GetFillStyle() { if (fillStyle == null) { fillStyle = GetElement<ConfigElement2>(ManifestStrings.ResolveString(-42073296), false, null); } return fillStyle; }
	internal GraphicElement2 GetLineStyle() { if (lineStyle == null) { lineStyle = GetElement<GraphicElement2>(ManifestStrings.ResolveString(-42073340), true, null); } return lineStyle; }
	internal ArrayElement<Element> GetChildElements() { if (childElements == null) { childElements = GetArrayElement<Element>(ManifestStrings.ResolveString(-42046352), false, true, false, global::ElementFactory.CreateElement); } return childElements; }
	internal AtomicArrayElement<double> GetMatrixValues() { if (matrixValues == null) { matrixValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42073217), true, AtomicTypes.Numbers); } return matrixValues; }
	internal ArrayElement<Element> GetTrailingElements() { if (trailingElements == null) { trailingElements = GetArrayElement<Element>(ManifestStrings.ResolveString(-42073242), false, true, false, global::ElementFactory.CreateElement); } return trailingElements; }
	internal Element GetSingleChild() { if (singleChild == null) { singleChild = GetElement<Element>(ManifestStrings.ResolveString(-42073227), false, global::ElementFactory.CreateElement); } return singleChild; }
}
