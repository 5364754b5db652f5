// FlagElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class FlagElement {
	internal PageElement2 GetContent() { if (Content == null) { Content = GetElement<PageElement2>(ManifestStrings.ResolveString(-42010631), true, global::ElementFactory.CreateElement); } return Content; }
	// PropertyHolderElement's SetParentPage(PageElement2 or null) = the one PageElement2 entry (-42010631, reference).
	internal void SetParentPage(PageElement2 value) { Content = SetElement<PageElement2>(ManifestStrings.ResolveString(-42010631), true, null, value); }
}
