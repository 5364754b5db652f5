// NestedElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class NestedElement {
	internal Element GetPrimaryChild() { if (PrimaryChild == null) { PrimaryChild = GetElement<Element>(ManifestStrings.ResolveString(-42010819), false, global::ElementFactory.CreateElement); } return PrimaryChild; }
	internal Element GetSecondaryChild() { if (SecondaryChild == null) { SecondaryChild = GetElement<Element>(ManifestStrings.ResolveString(-42011984), false, global::ElementFactory.CreateElement); } return SecondaryChild; }
}
