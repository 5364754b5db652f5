using WebAlvetor.IG.Elements;

internal sealed partial class TableElement2 {
	internal PageElement3 GetItemSpec() { if (itemSpec == null) { itemSpec = GetElement<PageElement3>(ManifestStrings.ResolveString(-42008838), true, null); } return itemSpec; }
	internal DocumentInfoElement GetFlags() { if (flags == null) { flags = GetElement<DocumentInfoElement>(ManifestStrings.ResolveString(-42008872), true, null); } return flags; }
	internal StyledElement GetValueSpec() { if (valueSpec == null) { valueSpec = GetElement<StyledElement>(ManifestStrings.ResolveString(-42008847), false, global::ElementFactory.CreateNamedElement); } return valueSpec; }
	internal AtomicArrayElement<int> GetRanges() { if (rangeList == null) { rangeList = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42008873), true, AtomicTypes.Numbers); } return rangeList; }
	internal AtomicArrayElement<int> GetOffsets() { if (offsetList == null) { offsetList = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42046352), true, AtomicTypes.Numbers); } return offsetList; }
	internal AtomicArrayElement<string> GetPairs() { if (pairList == null) { pairList = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42008893), true, AtomicTypes.Names); } return pairList; }
}
