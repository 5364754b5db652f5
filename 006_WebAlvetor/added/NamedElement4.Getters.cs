// NamedElement4's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class NamedElement4 {
	internal PageElement2 GetPage() { if (PageItem == null) { PageItem = GetElement<PageElement2>(ManifestStrings.ResolveString(-42023771), false, global::ElementFactory.CreateElement); } return PageItem; }
	internal Element GetTarget() { if (TargetItem == null) { TargetItem = GetElement<Element>(ManifestStrings.ResolveString(-42073366), false, global::ElementFactory.CreateElement); } return TargetItem; }
}
