using WebAlvetor.IG.Elements;

internal sealed partial class LabeledElement {
	internal StyleRule GetContent() { if (content == null) { content = GetElement<StyleRule>(ManifestStrings.ResolveString(-42018473), true, null); } return content; }
	internal Element GetFallbackElement() { if (fallbackElement == null) { fallbackElement = GetElement<Element>(ManifestStrings.ResolveString(-42019993), false, global::ElementFactory.CreateElement); } return fallbackElement; }
}
