using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement11 {
	internal GroupElement20<SimpleElement3> Primary() { if (primary == null) { primary = GetElement<GroupElement20<SimpleElement3>>(ManifestStrings.ResolveString(-42030212), false, null); } return primary; }
	internal ArrayElement<ContainerElement6> Items() { if (items == null) { items = GetArrayElement<ContainerElement6>(ManifestStrings.ResolveString(-42030263), false, true, false, null); } return items; }
	internal ArrayElement<GraphicElement> Children() { if (children == null) { children = GetArrayElement<GraphicElement>(ManifestStrings.ResolveString(-42030254), false, true, false, null); } return children; }
	internal void SetSections(ArrayElement<ContainerElement6> value) { items = SetArrayElement<ContainerElement6>(ManifestStrings.ResolveString(-42030263), false, true, false, null, value); }
}
