// ElementGroup2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ElementGroup2 {
	internal ArrayElement<Element> GetChildList() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42070798), false, true, false, global::ElementFactory.CreateElement); } return Children; }
}
