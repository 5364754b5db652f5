// SourceBlock's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class SourceBlock {
	internal Element GetChildElement() { if (ChildElement == null) { ChildElement = GetElement<Element>(ManifestStrings.ResolveString(-42031128), false, global::ElementFactory.CreateElement); } return ChildElement; }
}
