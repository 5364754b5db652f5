using WebAlvetor.IG.Elements;

internal sealed partial class ElementNode3 {
	internal GroupElement16 GetGroup() { if (Group == null) { Group = GetElement<GroupElement16>(ManifestStrings.ResolveString(-42072913), false, null); } return Group; }
	internal SimpleElement2 GetAppearance() { if (Appearance == null) { Appearance = GetElement<SimpleElement2>(ManifestStrings.ResolveString(-42023296), false, global::ElementFactory.CreateIndirectElement); } return Appearance; }
	internal string GetKindName() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
	internal AtomicArrayElement<double> GetWeights() { if (Weights == null) { Weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42019827), true, AtomicTypes.Numbers); } return Weights; }
	internal ArrayElement<Element> GetItems() { if (Items == null) { Items = GetArrayElement<Element>(ManifestStrings.ResolveString(-42023202), false, true, false, global::ElementFactory.CreateElement); } return Items; }
	internal AtomicArrayElement<double> GetFractions() { if (Fractions == null) { Fractions = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), true, AtomicTypes.Numbers); } return Fractions; }
	internal ShapeElement GetStyle() { if (Style == null) { Style = GetElement<ShapeElement>(ManifestStrings.ResolveString(-42072899), false, null); } return Style; }
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42018137), false, true, false, global::ElementFactory.CreateElement); } return Children; }
}
