// StyledElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal partial class StyledElement {
	internal Element GetLinkedElement() { if (linkedNode == null) { linkedNode = GetElement<Element>(ManifestStrings.ResolveString(-42024421), false, global::ElementFactory.CreateElement); } return linkedNode; }
}
