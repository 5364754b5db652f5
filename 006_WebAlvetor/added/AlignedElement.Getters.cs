// AlignedElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class AlignedElement {
	internal Element GetFirstChild() { if (FirstChild == null) { FirstChild = GetElement<Element>(ManifestStrings.ResolveString(-42045504), false, global::ElementFactory.CreateElement); } return FirstChild; }
	internal Element GetSecondChild() { if (SecondChild == null) { SecondChild = GetElement<Element>(ManifestStrings.ResolveString(-42070798), false, global::ElementFactory.CreateElement); } return SecondChild; }
}
