// IntegerListElement2's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class IntegerListElement2 {
	internal AtomicArrayElement<int> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42070719), true, AtomicTypes.Numbers); } return Values; }
	// ie.cs WriteOptions: adnm(ArrayElement<Element> of names) = the field's one ArrayElement<Element> entry
	// (CompositeElement5's ElementItems, -42024090), ajzb(int[]) = the one int array (-42070719).
	internal void adnm(ArrayElement<Element> value) { SetElementItems(value); }
	internal void ajzb(System.Collections.Generic.IList<int> value) { Values = SetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42070719), AtomicTypes.Numbers, GetValues(), value); }
}
