using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement13 {
	internal GroupElement13 GetNested() { if (nested == null) { nested = GetElement<GroupElement13>(ManifestStrings.ResolveString(-42010631), true, null); } return nested; }
	internal ContainerElement8 GetTrailer() { if (trailer == null) { trailer = GetElement<ContainerElement8>(ManifestStrings.ResolveString(-42045604), false, null); } return trailer; }
	internal RectangleElement GetCaption() { if (caption == null) { caption = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42019279), false, null); } return caption; }
	internal RectangleElement GetFrame() { if (frame == null) { frame = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42073351), false, null); } return frame; }
	internal ArrayElement<Element> GetChildList() { if (children == null) { children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42021727), false, true, false, global::ElementFactory.CreateFilteredElement); } return children; }
}
