using WebAlvetor.IG.Elements;

internal sealed partial class FormElement {
	internal TextElement4 GetRowStyles() { if (rowStyles == null) { rowStyles = GetElement<TextElement4>(ManifestStrings.ResolveString(-42020046), false, null); } return rowStyles; }
	internal GroupElement20<Element> GetChildren() { if (children == null) { children = GetElement<GroupElement20<Element>>(ManifestStrings.ResolveString(-42020137), false, null); } return children; }
	internal GroupElement20<TypedArrayElement> GetFieldItems() { if (fieldItems == null) { fieldItems = GetElement<GroupElement20<TypedArrayElement>>(ManifestStrings.ResolveString(-42045604), false, null); } return fieldItems; }
	internal AtomicArrayElement<string> GetOptionValues() { if (optionValues == null) { optionValues = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42070551), true, AtomicTypes.Names); } return optionValues; }
}
