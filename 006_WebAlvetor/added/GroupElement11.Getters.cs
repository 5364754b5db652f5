using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement11 {
	internal CollectionElement2 GetContent() { if (Content == null) { Content = GetElement<CollectionElement2>(ManifestStrings.ResolveString(-42070798), false, null); } return Content; }
}
