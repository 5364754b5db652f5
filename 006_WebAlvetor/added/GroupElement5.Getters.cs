// GroupElement5's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement5 {
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42021479), false, true, false, global::ElementFactory.CreateElement); } return Children; }
}
