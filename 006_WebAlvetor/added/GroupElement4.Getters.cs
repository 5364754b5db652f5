using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement4 {
	internal FieldElement3 GetRange() { if (Range == null) { Range = GetElement<FieldElement3>(ManifestStrings.ResolveString(-42011870), false, null); } return Range; }
	internal ColorSpaceElement2 GetExtent() { if (Extent == null) { Extent = GetElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42065587), false, global::ElementFactory.CreateColorSpace); } return Extent; }
	internal ArrayElement<GraphicElement> GetChildren() { if (Children == null) { Children = GetArrayElement<GraphicElement>(ManifestStrings.ResolveString(-42011940), false, true, false, null); } return Children; }
	internal TypedArrayElement GetContextElement() { if (Context == null) { Context = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42011845), true, global::ElementFactory.CreateElement); } return Context; }
	// The Accept locals declared `var`: the Element entry (-42011947) and the name tree (-42045604).
	internal Element GetLink() { if (Link == null) { Link = GetElement<Element>(ManifestStrings.ResolveString(-42011947), false, global::ElementFactory.CreateElement); } return Link; }
	internal GroupElement20<Element> GetItemTree() { if (Items == null) { Items = GetElement<GroupElement20<Element>>(ManifestStrings.ResolveString(-42045604), false, null); } return Items; }
	internal void SetItems(ArrayElement<GraphicElement> value) { Children = SetArrayElement<GraphicElement>(ManifestStrings.ResolveString(-42011940), false, true, false, null, value); }
	internal void SetTitle(Element value) { Link = SetElement<Element>(ManifestStrings.ResolveString(-42011947), false, null, value); }
}
