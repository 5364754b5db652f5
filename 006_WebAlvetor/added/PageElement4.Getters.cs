using WebAlvetor.IG.Elements;

internal sealed partial class PageElement4 {
	internal ColorSpaceElement GetLayout() { if (Layout == null) { Layout = GetElement<ColorSpaceElement>(ManifestStrings.ResolveString(-42030502), false, null); } return Layout; }
	internal StyledElement GetAnnotations() { if (Annotations == null) { Annotations = GetElement<StyledElement>(ManifestStrings.ResolveString(-42008847), false, global::ElementFactory.CreateNamedElement); } return Annotations; }
	internal ArrayElement<ItemElement> GetItems() { if (Items == null) { Items = GetArrayElement<ItemElement>(ManifestStrings.ResolveString(-42030505), false, true, false, null); } return Items; }
	internal Element GetResources() { if (Resources == null) { Resources = GetElement<Element>(ManifestStrings.ResolveString(-42073366), false, global::ElementFactory.CreateElement); } return Resources; }
}
