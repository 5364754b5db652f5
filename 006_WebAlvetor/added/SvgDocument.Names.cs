// SvgDocument's entries under the names other code reads and writes them by.
using WebAlvetor.IG.Elements;

internal sealed partial class SvgDocument {
	internal void SetHead(Element value) { Head = SetElement<Element>(ManifestStrings.ResolveString(-42071027), true, null, value); }
	internal void SetStyle(StyleRule value) { Style = SetElement<StyleRule>(ManifestStrings.ResolveString(-42018473), true, null, value); }
	internal void SetKids(ArrayElement<Element> value) { Defs = SetArrayElement<Element>(ManifestStrings.ResolveString(-42072283), false, true, false, global::ElementFactory.CreateTypedElement, value); }
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42067397), false, true, false, global::ElementFactory.CreateStyledElement); } return Children; }
	// SetElements (ElementExtensions.SetValueElement) = the setter of the GetChildren entry (its key, flags, creator).
	internal void SetElements(ArrayElement<Element> value) { Children = SetArrayElement<Element>(ManifestStrings.ResolveString(-42067397), false, true, false, global::ElementFactory.CreateStyledElement, value); }
}
