using WebAlvetor.IG.Elements;

internal sealed partial class ButtonControl {
	internal SimpleElement3 GetContent() { if (content == null) { content = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return content; }
	internal Element GetLabelElement() { if (labelElement == null) { labelElement = GetElement<Element>(ManifestStrings.ResolveString(-42018103), false, global::ElementFactory.CreateElement); } return labelElement; }
	internal Element GetIconElement() { if (iconElement == null) { iconElement = GetElement<Element>(ManifestStrings.ResolveString(-42021684), false, global::ElementFactory.CreateElement); } return iconElement; }
	internal Element GetExtraElement() { if (extraElement == null) { extraElement = GetElement<Element>(ManifestStrings.ResolveString(-42021576), false, global::ElementFactory.CreateElement); } return extraElement; }
}
