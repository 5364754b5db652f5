// PageElement2's RectangleElement entry (its one field of that type, Frame) as its subclasses' builders
// set it (AttributedElement's form-field builders, PairElement's in aic; ActionReader and PageRenderer call
// it sut, the name AttributedElement's builder in ActionReader hands a RectangleElement to): SetRect stores
// with Element.SetElement under GetFrame's key and flags.
using WebAlvetor.IG.Elements;

internal partial class PageElement2 {
	internal void SetRect(RectangleElement value) { Frame = SetElement<RectangleElement>(ManifestStrings.ResolveString(-42059854), false, null, value); }
	internal void sut(RectangleElement value) { SetRect(value); }
	// The annotation's common entries (PageElement2's Accept reads them in the PDF spec's order: Type, Subtype, Rect,
	// Contents, P, NM, M, F, AP, AS, Border, C, StructParent, OC, AF, ca, CA, BM, Lang) set by the code on annotations
	// under other names: SetRectangle = Rect (SetRect), SetColor/SetColorComponents = C (the one number array, whose
	// key is the one SvgDocument/ElementNode read their C entry under), SetContents = Contents, SetOpacity = CA (of
	// the two opacities, -42046207: the one ContentStreamInterpreter tests first, as the ExtGState table lists CA
	// before ca; the annotation entries list ca before CA, which the order here keeps), SetAppearanceEntry/
	// GetAppearanceEntry = AP (the SequenceElement2 that takes the appearance streams), SetCurrentState = AS (the name
	// PageLayerFactory picks between the two appearance names it stores).
	internal void SetRectangle(RectangleElement value) { SetRect(value); }
	internal void SetColor(System.Collections.Generic.IList<double> value) { Values = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), AtomicTypes.Numbers, GetValues(), value); }
	internal void SetColorComponents(System.Collections.Generic.IList<double> value) { SetColor(value); }
	internal void SetContents(string value) { SetCaption(value); }
	internal void SetOpacity(double value) { SetOffset(value); }
	internal SequenceElement2 GetAppearanceEntry() { return GetTable(); }
	internal void SetAppearanceEntry(SequenceElement2 value) { Table = SetElement<SequenceElement2>(ManifestStrings.ResolveString(-42070976), false, null, value); }
	internal void SetCurrentState(string value) { SetSubtitle(value); }
	// SetBounds (ObjectGroupElement/GroupElement19 callers: the annotation's rectangle) = Rect, as AttributedElement's;
	// svi/svj (PageRenderer: an array whose first three items are numbers, cleared with svj(null)) = the one
	// ArrayElement<Element> entry, Border (-42070954: horizontal radius, vertical radius, width).
	internal void SetBounds(RectangleElement value) { SetRect(value); }
	internal ArrayElement<Element> svi() { return GetChildren(); }
	internal void svj(ArrayElement<Element> value) { Children = SetArrayElement<Element>(ManifestStrings.ResolveString(-42070954), false, true, false, global::ElementFactory.CreateElement, value); }
	// The obfuscated accessor pairs follow this Accept's entry order from Rect: sus/sut (Rect: sut is SetRect), suu/suv
	// (Contents), … svi/svj (Border, see above), svk/svl (C): suv = SetContents (WidgetAnnotation: the string value),
	// svl = SetColor (OpacityElement: a colour's components).
	internal void suv(string value) { SetContents(value); }
	internal void svl(System.Collections.Generic.IList<double> value) { SetColor(value); }
}
