// GroupElement16's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement16 {
	internal ArrayElement<Element> GetItems() { if (Items == null) { Items = GetArrayElement<Element>(ManifestStrings.ResolveString(-42071005), false, true, false, global::ElementFactory.CreateElement); } return Items; }
}
