// ListContainerElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ListContainerElement {
	internal ArrayElement<TypedArrayElement> GetChildrenMain() { if (ChildrenMain == null) { ChildrenMain = GetArrayElement<TypedArrayElement>(ManifestStrings.ResolveString(-42024013), false, true, false, global::ElementFactory.CreateElement); } return ChildrenMain; }
	internal ArrayElement<TypedArrayElement> GetChildrenSecondary() { if (ChildrenSecondary == null) { ChildrenSecondary = GetArrayElement<TypedArrayElement>(ManifestStrings.ResolveString(-42029284), false, true, false, global::ElementFactory.CreateElement); } return ChildrenSecondary; }
	internal ArrayElement<TypedArrayElement> GetChildrenTertiary() { if (ChildrenTertiary == null) { ChildrenTertiary = GetArrayElement<TypedArrayElement>(ManifestStrings.ResolveString(-42029206), false, true, false, global::ElementFactory.CreateElement); } return ChildrenTertiary; }
	internal TypedArrayElement GetChildRoot() { if (ChildRoot == null) { ChildRoot = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42009449), true, global::ElementFactory.CreateElement); } return ChildRoot; }
}
