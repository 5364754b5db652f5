// ContainerElement7's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement7 {
	internal CustomElement GetTitleBlock() { if (titleBlock == null) { titleBlock = GetElement<CustomElement>(ManifestStrings.ResolveString(-42030361), false, null); } return titleBlock; }
	internal GraphicElement GetBorderBlock() { if (borderBlock == null) { borderBlock = GetElement<GraphicElement>(ManifestStrings.ResolveString(-42072736), true, null); } return borderBlock; }
	internal ContainerElement6 GetSection() { if (markerBlock == null) { markerBlock = GetElement<ContainerElement6>(ManifestStrings.ResolveString(-42030345), true, null); } return markerBlock; }
	internal ControlElement GetFrameBlock() { if (frameBlock == null) { frameBlock = GetElement<ControlElement>(ManifestStrings.ResolveString(-42030373), false, null); } return frameBlock; }
	internal ArrayElement<SimpleElement3> GetItems() { if (items == null) { items = GetArrayElement<SimpleElement3>(ManifestStrings.ResolveString(-42030290), false, true, false, global::ElementFactory.CreateListElement); } return items; }
	internal void SetSection(ContainerElement6 value) { markerBlock = SetElement<ContainerElement6>(ManifestStrings.ResolveString(-42030345), true, null, value); }
}
