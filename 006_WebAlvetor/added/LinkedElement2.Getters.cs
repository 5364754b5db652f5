// LinkedElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class LinkedElement2 {
	internal Element GetFirstChild() { if (FirstChild == null) { FirstChild = GetElement<Element>(ManifestStrings.ResolveString(-42073296), false, global::ElementFactory.CreateElement); } return FirstChild; }
	internal Element GetSecondChild() { if (SecondChild == null) { SecondChild = GetElement<Element>(ManifestStrings.ResolveString(-42073126), false, global::ElementFactory.CreateElement); } return SecondChild; }
}
