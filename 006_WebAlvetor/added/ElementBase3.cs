// Restored for the build: missing from every copy. Its subclasses override Element's members (CollectKeys,
// GetKeyKind, Accept, the cache hook), so it is an Element; more exactly an annotation (PageElement2, the element
// holding the entries common to all annotations: Subtype, Rect, Contents, P, NM, M, F, AP, AS, Border, C, …): its
// subclasses' Accept reads only the entries of one annotation subtype after base.Accept (PlaceObjectElement: L, BS,
// LE, IC, LL, LLE, Cap, IT, LLO, CP, Measure, CO, the line annotation's, in the PDF spec's order), and the code sets
// the common ones on them (SetRectangle, SetColor, SetContents, SetOpacity, the appearance entry). Its one member of its own: the string entry 13 of its
// 15 subclasses override on the same hidden key (-42074012), 4 as properties and 9 as [SpecialName] get/set method
// pairs (decompiled accessors) under 9 names: one virtual property, named Text as the most of them name it. The
// two subclasses without that entry (ContentElement5, GradientElement) do not override it; nothing reads it
// through the base, which has no entry of its own to read.
internal abstract partial class ElementBase3 : PageElement2
{
	public virtual string Text
	{
		get { throw new NotSupportedException(); }
		set { throw new NotSupportedException(); }
	}
}
