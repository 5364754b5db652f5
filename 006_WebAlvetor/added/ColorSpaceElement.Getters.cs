using WebAlvetor.IG.Elements;

internal sealed partial class ColorSpaceElement {
	internal Element PendingValue { get { if (Pending == null) { Pending = GetElement<Element>(ManifestStrings.ResolveString(-42030759), false, global::ElementFactory.CreateElement); } return Pending; } }
	internal AtomicArrayElement<string> NameList { get { if (Names == null) { Names = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42024013), true, AtomicTypes.Names); } return Names; } }
	internal AtomicArrayElement<int> FlagList { get { if (Flags == null) { Flags = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42030801), true, AtomicTypes.Numbers); } return Flags; } }
	internal ArrayElement<NestedElement> ItemList { get { if (Items == null) { Items = GetArrayElement<NestedElement>(ManifestStrings.ResolveString(-42030840), false, true, false, null); } return Items; } }
	internal AtomicArrayElement<int> SizeList { get { if (Sizes == null) { Sizes = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42030741), true, AtomicTypes.Numbers); } return Sizes; } }
}
