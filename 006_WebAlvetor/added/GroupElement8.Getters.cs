using WebAlvetor.IG.Elements;

sealed partial class GroupElement8 {
	internal SimpleElement3 GetTitle() { if (Title == null) { Title = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return Title; }
	internal Element GetImage() { if (Image == null) { Image = GetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return Image; }
	internal Element GetLink() { if (Link == null) { Link = GetElement<Element>(ManifestStrings.ResolveString(-42055011), false, global::ElementFactory.CreateElement); } return Link; }
}
