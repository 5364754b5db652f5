// ContainerElement9's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement9 {
	internal SimpleElement3 GetChildRef() { if (ChildRef == null) { ChildRef = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return ChildRef; }
	internal ArrayElement<Element> GetChildElements() { if (ChildElements == null) { ChildElements = GetArrayElement<Element>(ManifestStrings.ResolveString(-42026236), false, true, false, global::ElementFactory.CreateElement); } return ChildElements; }
	internal AtomicArrayElement<double> GetChildWeights() { if (ChildWeights == null) { ChildWeights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072690), true, AtomicTypes.Numbers); } return ChildWeights; }
	internal RectangleElement GetChildStyle() { if (ChildStyle == null) { ChildStyle = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42026178), false, null); } return ChildStyle; }
	internal Element GetChildItem() { if (ChildItem == null) { ChildItem = GetElement<Element>(ManifestStrings.ResolveString(-42026101), false, global::ElementFactory.CreateElement); } return ChildItem; }
	internal AtomicArrayElement<int> GetChildOrder() { if (ChildOrder == null) { ChildOrder = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42026090), true, AtomicTypes.Numbers); } return ChildOrder; }
}
