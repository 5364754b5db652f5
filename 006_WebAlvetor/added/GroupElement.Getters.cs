// GroupElement's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal partial class GroupElement {
	internal Element GetChild() { if (childLink == null) { childLink = GetElement<Element>(ManifestStrings.ResolveString(-42072899), false, global::ElementFactory.CreateElement); } return childLink; }
	// The Element entry Accept reads as GetParent() right after its key (-42018322), which compiled against Element's
	// wrapper parent: hidden for GroupElement receivers (and its two subclasses), none of which calls GetParent() for
	// the wrapper parent (lead decision 3).
	internal new Element GetParent() { if (parentLink == null) { parentLink = GetElement<Element>(ManifestStrings.ResolveString(-42018322), false, global::ElementFactory.CreateElement); } return parentLink; }
}
