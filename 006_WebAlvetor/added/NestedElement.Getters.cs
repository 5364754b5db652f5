// NestedElement's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class NestedElement {
	internal Element GetPrimaryChild() { if (PrimaryChild == null) { PrimaryChild = GetElement<Element>(ManifestStrings.ResolveString(-42010819), false, global::ElementFactory.CreateElement); } return PrimaryChild; }
	internal Element GetSecondaryChild() { if (SecondaryChild == null) { SecondaryChild = GetElement<Element>(ManifestStrings.ResolveString(-42011984), false, global::ElementFactory.CreateElement); } return SecondaryChild; }
}
