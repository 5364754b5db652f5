// ConditionalElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ConditionalElement {
	internal Element GetChild() { if (child == null) { child = GetElement<Element>(ManifestStrings.ResolveString(-42073366), false, global::ElementFactory.CreateElement); } return child; }
}
