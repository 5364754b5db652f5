// ValueListElement2's element getters its Accept calls and the code no longer declares,
// written by the rule the element layer's other restored getters follow (see added/StyleRule.Getters.cs): each reads the
// key Accept announces right before it with Element.GetElement and caches the result in the field of that name and
// type; a reference is required where Accept ends the open block for an inline value; no factory for sealed element
// types, ElementFactory.CreateElement for Element-typed fields. GetLeadChild and GetValueItems: added by igelem (lead decisions 1-2).
//
using WebAlvetor.IG.Elements;

internal sealed partial class ValueListElement2 {
	internal Element GetOperand() { if (Operand == null) { Operand = GetElement<Element>(ManifestStrings.ResolveString(-42018501), false, global::ElementFactory.CreateElement); } return Operand; }
	internal FlaggedElement GetFlagItem() { if (FlagItem == null) { FlagItem = GetElement<FlaggedElement>(ManifestStrings.ResolveString(-42018506), false, null); } return FlagItem; }
	internal GroupElement16 GetTerminator() { if (Terminator == null) { Terminator = GetElement<GroupElement16>(ManifestStrings.ResolveString(-42072913), false, null); } return Terminator; }
	// Two more `var`-local getters of its Accept (keys as announced, fields by type): the GroupElement15 entry (base
	// type: CreateElement, lead decision 2) and the number array.
	internal GroupElement15 GetLeadChild() { if (LeadChild == null) { LeadChild = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42067397), false, global::ElementFactory.CreateElement); } return LeadChild; }
	internal AtomicArrayElement<double> GetValueItems() { if (ValueItems == null) { ValueItems = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018545), true, AtomicTypes.Numbers); } return ValueItems; }
	// PageRenderer's adnw (a GroupElement15) = the one GroupElement15 entry; AtomElement's Add(RectangleElement), right
	// after creating the annotation, = its rectangle (PageElement2's Rect: the one RectangleElement entry of its chain).
	internal GroupElement15 adnw() { return GetLeadChild(); }
	internal void Add(RectangleElement value) { SetRect(value); }
}
