// SequenceElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class SequenceElement2 {
	internal Element GetFirstChild() { if (firstChild == null) { firstChild = GetElement<Element>(ManifestStrings.ResolveString(-42059125), false, global::ElementFactory.CreateElement); } return firstChild; }
	internal Element GetSecondChild() { if (secondChild == null) { secondChild = GetElement<Element>(ManifestStrings.ResolveString(-42055027), false, global::ElementFactory.CreateElement); } return secondChild; }
	internal Element GetThirdChild() { if (thirdChild == null) { thirdChild = GetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return thirdChild; }
	// SetNormal sets the appearance dictionary's normal appearance (-42059125).
	internal void SetNormal(Element value) { firstChild = SetElement<Element>(ManifestStrings.ResolveString(-42059125), false, null, value); }
}
