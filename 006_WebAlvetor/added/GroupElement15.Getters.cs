// GroupElement15's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal partial class GroupElement15 {
	internal ArrayElement<GroupElement15> GetChildren() { if (children == null) { children = GetArrayElement<GroupElement15>(ManifestStrings.ResolveString(-42070440), false, true, false, global::ElementFactory.CreateElement); } return children; }
}
