using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement2 {
	internal ObjectGroupElement GetAnnotation() { if (annotation == null) { annotation = GetElement<ObjectGroupElement>(ManifestStrings.ResolveString(-42011870), true, null); } return annotation; }
	internal GroupElement GetStyleNode() { if (styleNode == null) { styleNode = GetElement<GroupElement>(ManifestStrings.ResolveString(-42055027), false, global::ElementFactory.CreateElement); } return styleNode; }
	internal Element GetContainer() { if (container == null) { container = GetElement<Element>(ManifestStrings.ResolveString(-42018067), false, global::ElementFactory.CreateElement); } return container; }
}
