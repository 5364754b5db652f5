// ThresholdElement's element getter its Accept calls right after announcing the key and which the code no longer
// declares, written by the rule the element layer's other restored getters follow (see added/StyleRule.Getters.cs):
// read the key with Element.GetElement and cache the result in the field of that type (Context; ArrayElement3 is
// sealed: no factory; Accept does not end an open block for it: no reference required). GetLevels (an atomic array)
// is left: its flags are not shown.
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ThresholdElement {
	internal ArrayElement3 GetContext() { if (Context == null) { Context = GetElement<ArrayElement3>(ManifestStrings.ResolveString(-42070790), false, null); } return Context; }
	internal AtomicArrayElement<double> GetLevels() { if (Levels == null) { Levels = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42055011), true, AtomicTypes.Numbers); } return Levels; }
}
