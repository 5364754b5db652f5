// ActionElement2's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ActionElement2 {
	internal Element GetOwner() { if (Owner == null) { Owner = GetElement<Element>(ManifestStrings.ResolveString(-42030103), false, global::ElementFactory.CreateElement); } return Owner; }
	internal ArrayElement<MeasureElement2> GetItems() { if (Items == null) { Items = GetArrayElement<MeasureElement2>(ManifestStrings.ResolveString(-42030133), false, true, false, null); } return Items; }
	internal Element GetFallback() { if (Fallback == null) { Fallback = GetElement<Element>(ManifestStrings.ResolveString(-42030178), false, global::ElementFactory.CreateElement); } return Fallback; }
}
