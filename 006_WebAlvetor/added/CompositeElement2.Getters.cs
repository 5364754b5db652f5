using WebAlvetor.IG.Elements;

internal sealed partial class CompositeElement2 {
	internal CompositeElement2 GetHeader() { if (Header == null) { Header = GetElement<CompositeElement2>(ManifestStrings.ResolveString(-42010631), true, null); } return Header; }
	internal StyleRule GetStart() { if (Start == null) { Start = GetElement<StyleRule>(ManifestStrings.ResolveString(-42010681), true, null); } return Start; }
	internal StyleRule GetEnd() { if (End == null) { End = GetElement<StyleRule>(ManifestStrings.ResolveString(-42063711), true, null); } return End; }
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42010678), false, true, false, global::ElementFactory.CreateElement); } return Children; }
	internal Element GetContent() { if (Content == null) { Content = GetElement<Element>(ManifestStrings.ResolveString(-42010669), false, global::ElementFactory.CreateElement); } return Content; }
	internal ArrayElement<SimpleElement3> GetAttributes() { if (Attributes == null) { Attributes = GetArrayElement<SimpleElement3>(ManifestStrings.ResolveString(-42070951), false, true, false, global::ElementFactory.CreateListElement); } return Attributes; }
}
