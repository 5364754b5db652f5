// RangedValueElement's element getters its Accept reads (StartValue, FinishValue) and the code no longer declares,
// written by the rule the element layer's other restored getters follow (see added/StyleRule.Getters.cs): it reads the
// key Accept enters right before it with Element.GetElement and caches the result in the field of that type (here read
// as a property); Element-typed: built by ElementFactory.CreateElement; Accept ends no open block for it: no reference
// required. The atomic-array entries (BoundsList, ValueList; added by igsweep) take the flags of the one inline
// example, ValueElement.CreateGroupArray, as igelem's getters do (see added/LayerElement.Getters.cs).
using WebAlvetor.IG.Elements;

internal sealed partial class RangedValueElement {
	internal Element StartValue { get { if (Start == null) { Start = GetElement<Element>(ManifestStrings.ResolveString(-42010681), false, global::ElementFactory.CreateElement); } return Start; } }
	internal Element FinishValue { get { if (Finish == null) { Finish = GetElement<Element>(ManifestStrings.ResolveString(-42017192), false, global::ElementFactory.CreateElement); } return Finish; } }
	internal AtomicArrayElement<int> BoundsList { get { if (Bounds == null) { Bounds = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42017053), true, AtomicTypes.Numbers); } return Bounds; } }
	internal AtomicArrayElement<double> ValueList { get { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42017027), true, AtomicTypes.Numbers); } return Values; } }
}
