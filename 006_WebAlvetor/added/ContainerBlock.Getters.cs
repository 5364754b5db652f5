// ContainerBlock's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerBlock {
	internal ArrayElement<ImageOverlayElement> GetChildren() { if (Children == null) { Children = GetArrayElement<ImageOverlayElement>(ManifestStrings.ResolveString(-42070798), false, true, false, null); } return Children; }
}
