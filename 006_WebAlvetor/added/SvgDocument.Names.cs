// SvgDocument's entries read and written by other code under other names. The obfuscated accessor names
// follow its entries in Accept's order, a get/set pair each (iti/itj, itk/itl, itm/itn, ito/itp …): iti =
// its parent entry (Head; callers cast it to SvgDocument and repair it with itj), itm = GetStyle (its page:
// the callers take the PageRef it wraps and set it with itn(new StyleRule(page))); ElementTransformHelper's
// SetPage(StyleRule) is the same setter. ElementTransformHelper/RevisionEditor read and set the parent entry as
// GetParent()/SetParent(…) (they walk structure ancestors with it and set it after adding a child to a
// parent's kids), which compiled against Element's own wrapper-parent accessors: hidden here for
// SvgDocument receivers (SetParent only). Setters store with Element.SetElement under the getter's key
// and flags (SetElement does not use its factory argument). iti and GetParent() = GetHead (the parent entry; no
// SvgDocument receiver of GetParent() wants the wrapper parent: all walk structure ancestors), ito/GetKids/SetKids =
// the first array entry (Defs, whose items CreateTypedElement builds: the structure element's kids - marked-content
// and object references, structure elements, numbers - which PageRenderer tells apart as LabeledElement/SvgDocument),
// GetChildren (Accept's name) and GetElements/itq = the second array entry, whose items the callers take as
// annotations (WriteContext tests `is AnnotationColorElement`): built with CreateStyledElement, the one creator
// that returns that type (the one ValueElement.CreateGroupArray uses for its annotation arrays).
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
	// SetElements (ElementExtensions.SetValueElement, 015's fdp) = the setter of the GetChildren/GetElements entry (its key, flags, creator).
	internal void SetElements(ArrayElement<Element> value) { Children = SetArrayElement<Element>(ManifestStrings.ResolveString(-42067397), false, true, false, global::ElementFactory.CreateStyledElement, value); }
	internal ArrayElement<Element> itq() { return GetChildren(); }
}
