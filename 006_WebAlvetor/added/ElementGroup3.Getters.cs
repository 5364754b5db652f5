// ElementGroup3's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ElementGroup3 {
	internal Element GetFirstChild() { if (firstChild == null) { firstChild = GetElement<Element>(ManifestStrings.ResolveString(-42024050), false, global::ElementFactory.CreateElement); } return firstChild; }
	internal Element GetSecondChild() { if (secondChild == null) { secondChild = GetElement<Element>(ManifestStrings.ResolveString(-42024037), false, global::ElementFactory.CreateElement); } return secondChild; }
	internal Element GetThirdChild() { if (thirdChild == null) { thirdChild = GetElement<Element>(ManifestStrings.ResolveString(-42024041), false, global::ElementFactory.CreateElement); } return thirdChild; }
	internal ArrayElement<Element> GetChildren() { if (children == null) { children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42071737), false, true, false, global::ElementFactory.CreateElement); } return children; }
}
