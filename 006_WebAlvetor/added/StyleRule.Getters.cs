using WebAlvetor.IG.Elements;

internal sealed partial class StyleRule {
	internal GroupElement13 GetOwner() { if (Owner == null) { Owner = GetElement<GroupElement13>(ManifestStrings.ResolveString(-42010631), true, null); } return Owner; }
	internal ContainerElement8 GetLayoutInfo() { if (LayoutInfo == null) { LayoutInfo = GetElement<ContainerElement8>(ManifestStrings.ResolveString(-42045604), false, null); } return LayoutInfo; }
	internal RectangleElement GetFirstItem() { if (FirstItem == null) { FirstItem = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42019279), false, null); } return FirstItem; }
	internal RectangleElement GetSecondItem() { if (SecondItem == null) { SecondItem = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42073351), false, null); } return SecondItem; }
	internal RectangleElement GetThirdItem() { if (ThirdItem == null) { ThirdItem = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42073397), false, null); } return ThirdItem; }
	internal RectangleElement GetFourthItem() { if (FourthItem == null) { FourthItem = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42073382), false, null); } return FourthItem; }
	internal RectangleElement GetFifthItem() { if (FifthItem == null) { FifthItem = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42073388), false, null); } return FifthItem; }
	internal GroupElement3 GetTextContent() { if (TextContent == null) { TextContent = GetElement<GroupElement3>(ManifestStrings.ResolveString(-42019206), false, null); } return TextContent; }
	internal GraphicElement3 GetGraphic() { if (Graphic == null) { Graphic = GetElement<GraphicElement3>(ManifestStrings.ResolveString(-42045574), false, null); } return Graphic; }
	internal ImageElement2 GetBox() { if (Box == null) { Box = GetElement<ImageElement2>(ManifestStrings.ResolveString(-42024781), true, null); } return Box; }
	internal ImageElement4 GetFont() { if (Font == null) { Font = GetElement<ImageElement4>(ManifestStrings.ResolveString(-42070282), false, null); } return Font; }
	internal FigureElement GetShadow() { if (Shadow == null) { Shadow = GetElement<FigureElement>(ManifestStrings.ResolveString(-42073682), false, null); } return Shadow; }
	internal BindingElement GetCell() { if (Cell == null) { Cell = GetElement<BindingElement>(ManifestStrings.ResolveString(-42019138), false, null); } return Cell; }
	internal NodeElement GetImage() { if (Image == null) { Image = GetElement<NodeElement>(ManifestStrings.ResolveString(-42019255), false, null); } return Image; }
	internal CompositeElement2 GetExtra() { if (Extra == null) { Extra = GetElement<CompositeElement2>(ManifestStrings.ResolveString(-42011607), true, null); } return Extra; }
	internal ArrayElement<TypedArrayElement> GetSegments() { if (Segments == null) { Segments = GetArrayElement<TypedArrayElement>(ManifestStrings.ResolveString(-42058550), false, true, false, global::ElementFactory.CreateElement); } return Segments; }
	internal ArrayElement<SectionElement2> GetRows() { if (Rows == null) { Rows = GetArrayElement<SectionElement2>(ManifestStrings.ResolveString(-42055011), false, true, false, null); } return Rows; }
	internal ArrayElement<PageElement2> GetBorders() { if (Borders == null) { Borders = GetArrayElement<PageElement2>(ManifestStrings.ResolveString(-42024203), false, true, false, global::ElementFactory.CreateElement); } return Borders; }
	internal DictElement<StringValueElement2> GetAttributes() { if (Attributes == null) { Attributes = GetDictElement<StringValueElement2>(ManifestStrings.ResolveString(-42073611), false, null); } return Attributes; }
	internal ArrayElement<ResourceElement2> GetLinks() { if (Links == null) { Links = GetArrayElement<ResourceElement2>(ManifestStrings.ResolveString(-42019167), false, true, false, null); } return Links; }
	internal ArrayElement<SimpleElement3> GetShapes() { if (Shapes == null) { Shapes = GetArrayElement<SimpleElement3>(ManifestStrings.ResolveString(-42070951), false, true, false, global::ElementFactory.CreateListElement); } return Shapes; }
	internal ArrayElement<FormField> GetMarks() { if (Marks == null) { Marks = GetArrayElement<FormField>(ManifestStrings.ResolveString(-42073631), false, true, false, null); } return Marks; }
}
