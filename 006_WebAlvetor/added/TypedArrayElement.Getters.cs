using WebAlvetor.IG.Elements;

internal partial class TypedArrayElement {
	internal SimpleElement3 GetExtraData() { if (ExtraData == null) { ExtraData = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return ExtraData; }
	internal AtomicArrayElement<string> GetNameList() { if (NameList == null) { NameList = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42058400), true, AtomicTypes.Names); } return NameList; }
	internal ArrayElement<ElementNode4> GetChildList() { if (ChildList == null) { ChildList = GetArrayElement<ElementNode4>(ManifestStrings.ResolveString(-42033036), false, true, false, global::ElementFactory.CreateElement); } return ChildList; }
	internal AtomicArrayElement<string> GetValueNameList() { if (ValueNameList == null) { ValueNameList = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42033062), true, AtomicTypes.Names); } return ValueNameList; }
	internal ArrayElement<ElementNode4> GetValueChildList() { if (ValueChildList == null) { ValueChildList = GetArrayElement<ElementNode4>(ManifestStrings.ResolveString(-42033068), false, true, false, global::ElementFactory.CreateElement); } return ValueChildList; }
}
