// ChildGroupElement's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ChildGroupElement {
	internal ArrayElement<ContainerElement17> GetFirstChildren() { if (firstChildren == null) { firstChildren = GetArrayElement<ContainerElement17>(ManifestStrings.ResolveString(-42017225), false, true, false, null); } return firstChildren; }
	internal ArrayElement<ContainerElement17> GetSecondChildren() { if (secondChildren == null) { secondChildren = GetArrayElement<ContainerElement17>(ManifestStrings.ResolveString(-42067397), false, true, false, null); } return secondChildren; }
	internal ArrayElement<ContainerElement17> GetThirdChildren() { if (thirdChildren == null) { thirdChildren = GetArrayElement<ContainerElement17>(ManifestStrings.ResolveString(-42017268), false, true, false, null); } return thirdChildren; }
}
