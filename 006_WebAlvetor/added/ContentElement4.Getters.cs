// ContentElement4's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContentElement4 {
	internal Element GetChildElement() { if (element == null) { element = GetElement<Element>(ManifestStrings.ResolveString(-42018067), false, global::ElementFactory.CreateElement); } return element; }
}
