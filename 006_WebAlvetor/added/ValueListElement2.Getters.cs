using WebAlvetor.IG.Elements;

internal sealed partial class ValueListElement2 {
	internal Element GetOperand() { if (Operand == null) { Operand = GetElement<Element>(ManifestStrings.ResolveString(-42018501), false, global::ElementFactory.CreateElement); } return Operand; }
	internal FlaggedElement GetFlagItem() { if (FlagItem == null) { FlagItem = GetElement<FlaggedElement>(ManifestStrings.ResolveString(-42018506), false, null); } return FlagItem; }
	internal GroupElement16 GetTerminator() { if (Terminator == null) { Terminator = GetElement<GroupElement16>(ManifestStrings.ResolveString(-42072913), false, null); } return Terminator; }
	// Two more `var`-local getters of its Accept: the GroupElement15 entry and the number array.
	internal GroupElement15 GetLeadChild() { if (LeadChild == null) { LeadChild = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42067397), false, global::ElementFactory.CreateElement); } return LeadChild; }
	internal AtomicArrayElement<double> GetValueItems() { if (ValueItems == null) { ValueItems = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018545), true, AtomicTypes.Numbers); } return ValueItems; }
}
