// ObjectListElement's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ObjectListElement {
	internal SimpleElement3 wwz() { if (header == null) { header = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return header; }
	internal ArrayElement<CompositeElement5> wxb() { if (children2 == null) { children2 = GetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42024209), false, true, false, global::ElementFactory.CreateElementOrDefault); } return children2; }
}
