// SvgDocument's entries under the names other code reads and writes them by.
using WebAlvetor.IG.Elements;

internal sealed partial class SvgDocument {
	internal void itj(Element value) { Head = SetElement<Element>(ManifestStrings.ResolveString(-42071027), true, null, value); }
	internal StyleRule itm() { return GetStyle(); }
	internal void itn(StyleRule value) { Style = SetElement<StyleRule>(ManifestStrings.ResolveString(-42018473), true, null, value); }
	internal void SetPage(StyleRule value) { itn(value); }
	internal new void SetParent(Element value) { itj(value); }
	internal ArrayElement<Element> ito() { return GetDefs(); }
	internal ArrayElement<Element> GetKids() { return GetDefs(); }
	internal void SetKids(ArrayElement<Element> value) { Defs = SetArrayElement<Element>(ManifestStrings.ResolveString(-42072283), false, true, false, global::ElementFactory.CreateTypedElement, value); }
	internal Element iti() { return GetHead(); }
	internal new Element GetParent() { return GetHead(); }
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42067397), false, true, false, global::ElementFactory.CreateStyledElement); } return Children; }
	internal ArrayElement<Element> GetElements() { return GetChildren(); }
	// SetElements (ElementExtensions.SetValueElement) = the setter of the GetChildren/GetElements entry (its key, flags, creator).
	internal void SetElements(ArrayElement<Element> value) { Children = SetArrayElement<Element>(ManifestStrings.ResolveString(-42067397), false, true, false, global::ElementFactory.CreateStyledElement, value); }
	internal ArrayElement<Element> itq() { return GetChildren(); }
}
