// ContainerElement6's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement6 {
	internal Element GetContent() { if (Content == null) { Content = GetElement<Element>(ManifestStrings.ResolveString(-42008641), false, global::ElementFactory.CreateElement); } return Content; }
	internal ArrayElement<TypedElement> GetChildren() { if (Children == null) { Children = GetArrayElement<TypedElement>(ManifestStrings.ResolveString(-42030332), false, true, false, null); } return Children; }
	internal void SetEntries(ArrayElement<TypedElement> value) { Children = SetArrayElement<TypedElement>(ManifestStrings.ResolveString(-42030332), false, true, false, null, value); }
}
