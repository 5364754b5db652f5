// PageElement2's RectangleElement entry (its one field of that type, Frame) as its subclasses' builders
// set it (AttributedElement's form-field builders, PairElement's in NativeBackedList.cs, ActionReader and PageRenderer): SetRect stores
// with Element.SetElement under GetFrame's key and flags.
using WebAlvetor.IG.Elements;

internal partial class PageElement2 {
	internal void SetRect(RectangleElement value) { Frame = SetElement<RectangleElement>(ManifestStrings.ResolveString(-42059854), false, null, value); }
	// The annotation's common entries (PageElement2's Accept reads them in the PDF spec's order: Type, Subtype, Rect,
	// Contents, P, NM, M, F, AP, AS, Border, C, StructParent, OC, AF, ca, CA, BM, Lang) as the code on annotations
	// sets them: SetRect = Rect, SetColor = C (the one number array, whose key is the one SvgDocument/ElementNode
	// read their C entry under), SetCaption = Contents, SetOpacity = CA (of
	// the two opacities, -42046207: the one ContentStreamInterpreter tests first, as the ExtGState table lists CA
	// before ca; the annotation entries list ca before CA, which the order here keeps), SetAppearanceEntry/
	// GetTable = AP (the SequenceElement2 that takes the appearance streams), SetSubtitle = AS (the name
	// PageLayerFactory picks between the two appearance names it stores).
	internal void SetColor(System.Collections.Generic.IList<double> value) { Values = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), AtomicTypes.Numbers, GetValues(), value); }
	internal void SetOpacity(double value) { SetOffset(value); }
	internal void SetAppearanceEntry(SequenceElement2 value) { Table = SetElement<SequenceElement2>(ManifestStrings.ResolveString(-42070976), false, null, value); }
	// GetChildren/SetChildren (PageRenderer: an array whose first three items are numbers, cleared with SetChildren(null)) = the one
	// ArrayElement<Element> entry, Border (-42070954: horizontal radius, vertical radius, width).
	internal void SetChildren(ArrayElement<Element> value) { Children = SetArrayElement<Element>(ManifestStrings.ResolveString(-42070954), false, true, false, global::ElementFactory.CreateElement, value); }
}
