// ListElement3's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ListElement3 {
	internal ArrayElement<CompositeElement5> GetItems() { if (ItemList == null) { ItemList = GetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42024209), false, true, false, global::ElementFactory.CreateElementOrDefault); } return ItemList; }
}
