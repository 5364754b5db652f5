using WebAlvetor.IG.Elements;

internal sealed partial class FieldSetElement {
	internal TextElement4 GetTitle() { if (Title == null) { Title = GetElement<TextElement4>(ManifestStrings.ResolveString(-42072705), false, null); } return Title; }
	internal TextArrayElement GetToolbar() { if (Toolbar == null) { Toolbar = GetElement<TextArrayElement>(ManifestStrings.ResolveString(-42072811), false, null); } return Toolbar; }
	internal FormElement GetIcon() { if (Icon == null) { Icon = GetElement<FormElement>(ManifestStrings.ResolveString(-42072821), true, null); } return Icon; }
	internal ColorProfileElement GetTable() { if (Table == null) { Table = GetElement<ColorProfileElement>(ManifestStrings.ResolveString(-42072760), false, null); } return Table; }
	internal TableElement GetBorder() { if (Border == null) { Border = GetElement<TableElement>(ManifestStrings.ResolveString(-42072805), true, null); } return Border; }
	internal StyledElement2 GetFooter() { if (Footer == null) { Footer = GetElement<StyledElement2>(ManifestStrings.ResolveString(-42072763), false, null); } return Footer; }
	internal GroupElement20<TypedArrayElement> GetItems() { if (Items == null) { Items = GetElement<GroupElement20<TypedArrayElement>>(ManifestStrings.ResolveString(-42045604), false, null); } return Items; }
}
