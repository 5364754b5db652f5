// ContainerElement9's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement9 {
	internal SimpleElement3 GetChildRef() { if (ChildRef == null) { ChildRef = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return ChildRef; }
	internal ArrayElement<Element> GetChildElements() { if (ChildElements == null) { ChildElements = GetArrayElement<Element>(ManifestStrings.ResolveString(-42026236), false, true, false, global::ElementFactory.CreateElement); } return ChildElements; }
	internal AtomicArrayElement<double> GetChildWeights() { if (ChildWeights == null) { ChildWeights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072690), true, AtomicTypes.Numbers); } return ChildWeights; }
	internal RectangleElement GetChildStyle() { if (ChildStyle == null) { ChildStyle = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42026178), false, null); } return ChildStyle; }
	internal Element GetChildItem() { if (ChildItem == null) { ChildItem = GetElement<Element>(ManifestStrings.ResolveString(-42026101), false, global::ElementFactory.CreateElement); } return ChildItem; }
	internal AtomicArrayElement<int> GetChildOrder() { if (ChildOrder == null) { ChildOrder = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42026090), true, AtomicTypes.Numbers); } return ChildOrder; }
}
