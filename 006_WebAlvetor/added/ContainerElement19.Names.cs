// ContainerElement19 is the annotation additional-actions dictionary (PdfObjectKind.Annot_AA in imageglue.cs9.cs): its ten
// GroupElement15 (action) entries in the spec's order E, X, D, U, Fo, Bl, PO, PC, PV, PI (E = -42055399, the name
// MathModule gives Math.E; D = -42071005, the key media clip data reads its D under). Add(action) (LinkBlock: the
// rendition action of a link annotation, "play, or resume if paused" (OP 4), into a new dictionary). Judgement: U
// (mouse up, -42070981), the trigger that activates a link annotation when clicked (the class's summary: a link whose
// target opens when used) and which OP 4's play/resume toggle serves; alternatives PO/PV (page open/visible: autoplay).
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement19 {
	internal void Add(GroupElement15 value) { ChildElementFour = SetElement<GroupElement15>(ManifestStrings.ResolveString(-42070981), false, global::ElementFactory.CreateElement, value); }
}
