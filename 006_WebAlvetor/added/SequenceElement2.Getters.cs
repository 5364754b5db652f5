// SequenceElement2's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class SequenceElement2 {
	internal Element GetFirstChild() { if (firstChild == null) { firstChild = GetElement<Element>(ManifestStrings.ResolveString(-42059125), false, global::ElementFactory.CreateElement); } return firstChild; }
	internal Element GetSecondChild() { if (secondChild == null) { secondChild = GetElement<Element>(ManifestStrings.ResolveString(-42055027), false, global::ElementFactory.CreateElement); } return secondChild; }
	internal Element GetThirdChild() { if (thirdChild == null) { thirdChild = GetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return thirdChild; }
	// Set by other code under other names: SetNormal(AppearanceStream) (TextLabelElement), SetAppearances(a dictionary
	// of appearance streams per state) (DictionaryElementHolder) and Add(such a dictionary) (PageLayerFactory) each give
	// a new appearance dictionary its only appearance. **Judgement**: all three = the first entry (-42059125), the
	// normal appearance (the one entry an appearance dictionary must have; SetNormal names it); alternatives: the
	// rollover/down entries (-42055027, -42071005).
	internal void SetNormal(Element value) { firstChild = SetElement<Element>(ManifestStrings.ResolveString(-42059125), false, null, value); }
	internal void SetAppearances(Element value) { SetNormal(value); }
	internal void Add(Element value) { SetNormal(value); }
}
