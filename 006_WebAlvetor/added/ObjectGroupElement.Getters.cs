using WebAlvetor.IG.Elements;

internal sealed partial class ObjectGroupElement {
	internal ActionElement GetGroup() { if (group == null) { group = GetElement<ActionElement>(ManifestStrings.ResolveString(-42030960), false, null); } return group; }
	internal ContainerElement19 GetAdditionalActions() { if (container == null) { container = GetElement<ContainerElement19>(ManifestStrings.ResolveString(-42073682), false, null); } return container; }
	internal GroupElement15 GetClip() { if (clip == null) { clip = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42067397), false, global::ElementFactory.CreateElement); } return clip; }
}
