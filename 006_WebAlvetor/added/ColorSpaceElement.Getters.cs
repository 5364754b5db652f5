// ColorSpaceElement's element getter its Accept reads (PendingValue) and the code no longer declares,
// written by the rule the element layer's other restored getters follow (see added/StyleRule.Getters.cs): it reads the
// key Accept enters right before it with Element.GetElement and caches the result in the field of that type (here read
// as a property); Element-typed: built by ElementFactory.CreateElement; Accept ends no open block for it: no reference
// required. The array/atomic-array entries (NameList, FlagList, ItemList, SizeList; added by igsweep) take the flags of
// the one inline example, ValueElement.CreateGroupArray, as igelem's getters do (see added/LayerElement.Getters.cs):
// single value wrapped, items need not be references, no nulls; NestedElement is sealed: no factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ColorSpaceElement {
	internal Element PendingValue { get { if (Pending == null) { Pending = GetElement<Element>(ManifestStrings.ResolveString(-42030759), false, global::ElementFactory.CreateElement); } return Pending; } }
	internal AtomicArrayElement<string> NameList { get { if (Names == null) { Names = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42024013), true, AtomicTypes.Names); } return Names; } }
	internal AtomicArrayElement<int> FlagList { get { if (Flags == null) { Flags = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42030801), true, AtomicTypes.Numbers); } return Flags; } }
	internal ArrayElement<NestedElement> ItemList { get { if (Items == null) { Items = GetArrayElement<NestedElement>(ManifestStrings.ResolveString(-42030840), false, true, false, null); } return Items; } }
	internal AtomicArrayElement<int> SizeList { get { if (Sizes == null) { Sizes = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42030741), true, AtomicTypes.Numbers); } return Sizes; } }
}
