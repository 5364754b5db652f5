// ItemListElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ItemListElement2 {
	internal Element GetContent() { if (Content == null) { Content = GetElement<Element>(ManifestStrings.ResolveString(-42022160), false, global::ElementFactory.CreateElement); } return Content; }
	internal ArrayElement<CompositeElement> GetItems() { if (Items == null) { Items = GetArrayElement<CompositeElement>(ManifestStrings.ResolveString(-42031242), false, true, false, null); } return Items; }
	internal TypedArrayElement GetExtra() { if (Extra == null) { Extra = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42031258), true, global::ElementFactory.CreateElement); } return Extra; }
}
