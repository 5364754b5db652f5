// ChildListElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ChildListElement {
	internal ArrayElement<GroupElement> GetChildren() { if (Children == null) { Children = GetArrayElement<GroupElement>(ManifestStrings.ResolveString(-42055027), false, true, false, global::ElementFactory.CreateElement); } return Children; }
}
