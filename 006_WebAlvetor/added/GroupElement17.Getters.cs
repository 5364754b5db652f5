// GroupElement17's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal partial class GroupElement17 {
	internal ArrayElement<Element> GetItems() { if (itemsArray == null) { itemsArray = GetArrayElement<Element>(ManifestStrings.ResolveString(-42070639), false, true, false, global::ElementFactory.CreateElement); } return itemsArray; }
	internal ArrayElement<ContainerElement> GetContainers() { if (containersArray == null) { containersArray = GetArrayElement<ContainerElement>(ManifestStrings.ResolveString(-42026566), false, true, false, null); } return containersArray; }
}
