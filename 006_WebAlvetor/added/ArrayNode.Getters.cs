// ArrayNode's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayNode {
	internal ArrayElement<SampleElement> iig() { if (Children == null) { Children = GetArrayElement<SampleElement>(ManifestStrings.ResolveString(-42031694), false, true, false, global::ElementFactory.CreateElement); } return Children; }
	// The two number arrays Accept reads after announcing -42022955 / -42031188 (igjudge3/4/5's notes; the same keys are
	// read so in ShapeElement3.GetCoordinates / SheetElement.pzw): atomic arrays by the element layer's rule.
	internal AtomicArrayElement<double> iii() { if (FirstValues2 == null) { FirstValues2 = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42022955), true, AtomicTypes.Numbers); } return FirstValues2; }
	internal AtomicArrayElement<double> iik() { if (SecondValues2 == null) { SecondValues2 = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42031188), true, AtomicTypes.Numbers); } return SecondValues2; }
}
