using WebAlvetor.IG.Elements;

internal sealed partial class FormElement4 {
	internal FormFieldElement GetStyle() { if (Style == null) { Style = GetElement<FormFieldElement>(ManifestStrings.ResolveString(-42009233), false, null); } return Style; }
	internal RectangleElement GetLayout() { if (Layout == null) { Layout = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42009229), false, null); } return Layout; }
	internal DimensionElement GetAction() { if (Action == null) { Action = GetElement<DimensionElement>(ManifestStrings.ResolveString(-42009271), false, null); } return Action; }
	internal Element GetHeader() { if (Header == null) { Header = GetElement<Element>(ManifestStrings.ResolveString(-42009317), false, global::ElementFactory.CreateElement); } return Header; }
	internal Element GetContent() { if (Content == null) { Content = GetElement<Element>(ManifestStrings.ResolveString(-42009273), false, global::ElementFactory.CreateElement); } return Content; }
	// The Element entry Accept reads as GetFooter() right after its key (-42009327): a number, name or string.
	internal new Element GetFooter() { if (Footer == null) { Footer = GetElement<Element>(ManifestStrings.ResolveString(-42009327), false, global::ElementFactory.CreateElement); } return Footer; }
}
