using WebAlvetor.IG.Elements;

internal sealed partial class ArrayContainerElement {
	internal GroupElement9 GetSingleElement() { if (SingleElement == null) { SingleElement = GetElement<GroupElement9>(ManifestStrings.ResolveString(-42071005), false, null); } return SingleElement; }
	internal ArrayElement<ResourceLinkElement> GetItemsElement() { if (ItemsElement == null) { ItemsElement = GetArrayElement<ResourceLinkElement>(ManifestStrings.ResolveString(-42019902), false, true, false, null); } return ItemsElement; }
	internal ArrayElement<GroupElement9> GetNestedItemsElement() { if (NestedItemsElement == null) { NestedItemsElement = GetArrayElement<GroupElement9>(ManifestStrings.ResolveString(-42020860), false, true, false, null); } return NestedItemsElement; }
}
