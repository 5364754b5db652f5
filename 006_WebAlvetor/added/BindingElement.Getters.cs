// BindingElement's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class BindingElement {
	internal ArrayElement<StyleRule> GetEntries() { if (Entries == null) { Entries = GetArrayElement<StyleRule>(ManifestStrings.ResolveString(-42074039), false, true, false, null); } return Entries; }
	internal ArrayElement<ColorSpaceElement2> GetNodes() { if (Nodes == null) { Nodes = GetArrayElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42065587), false, true, false, global::ElementFactory.CreateColorSpace); } return Nodes; }
}
