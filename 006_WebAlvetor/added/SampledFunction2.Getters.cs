using WebAlvetor.IG.Elements;

internal sealed partial class SampledFunction2 {
	internal SampledFunction2 GetPrevious() { if (Header == null) { Header = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42008849), true, null); } return Header; }
	internal SampledFunction2 GetNext() { if (Footer == null) { Footer = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42070440), true, null); } return Footer; }
	internal SampledFunction2 GetFirst() { if (FirstItem == null) { FirstItem = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42019971), true, null); } return FirstItem; }
	internal SampledFunction2 GetLast() { if (LastItem == null) { LastItem = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42020549), true, null); } return LastItem; }
	internal Element GetDestination() { if (Body == null) { Body = GetElement<Element>(ManifestStrings.ResolveString(-42018501), false, global::ElementFactory.CreateElement); } return Body; }
	internal GroupElement15 GetAction() { if (ActionItem == null) { ActionItem = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42067397), false, global::ElementFactory.CreateElement); } return ActionItem; }
	internal Element GetStructure() { if (StructureItem == null) { StructureItem = GetElement<Element>(ManifestStrings.ResolveString(-42020606), true, global::ElementFactory.CreateElement); } return StructureItem; }
	internal AtomicArrayElement<double> GetColor() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Values; }
	// The Element entry Accept reads as GetParent() right after its key (-42010631).
	internal new Element GetParent() { if (ParentItem == null) { ParentItem = GetElement<Element>(ManifestStrings.ResolveString(-42010631), false, global::ElementFactory.CreateElement); } return ParentItem; }
}
