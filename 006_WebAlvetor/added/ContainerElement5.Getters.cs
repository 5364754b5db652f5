// ContainerElement5's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement5 {
	internal ArrayElement<ConditionalElement> GetChildren() { if (children == null) { children = GetArrayElement<ConditionalElement>(ManifestStrings.ResolveString(-42071027), false, true, false, null); } return children; }
}
