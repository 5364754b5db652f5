using WebAlvetor.IG.Elements;

internal sealed partial class LayerElement {
	internal SimpleElement3 GetShape() { if (Shape == null) { Shape = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return Shape; }
	internal AtomicArrayElement<int> GetOrders() { if (Orders == null) { Orders = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42016970), true, AtomicTypes.Numbers); } return Orders; }
	internal Element GetParentElement() { if (Parent == null) { Parent = GetElement<Element>(ManifestStrings.ResolveString(-42016996), false, global::ElementFactory.CreateElement); } return Parent; }
}
