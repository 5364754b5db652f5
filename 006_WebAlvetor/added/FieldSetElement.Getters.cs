// FieldSetElement's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors). Each reads its key with Element.GetElement
// and caches the result in the field of that type, as the older copy's Element caches its one such field
// (030 ABCpdf11 Element.bkla): the fields are declared in the order Accept reads them, Accept uses the field
// itself right after the getter (SetVisitor) and the cache hook clears them. A reference is required
// where Accept ends the open block for an inline value (the case the older copy's reader reports). No
// factory for sealed element types (only that type can be built). Left: Element-typed and base-typed
// entries (ElementFactory has a dozen creators, most now uncalled, that the lost getters passed for such
// entries: which entry used which is not shown), arrays, atomic arrays, dictionaries and string values
// (their flags - two-way, single-value wrap, nulls, name/string - are not shown).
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
