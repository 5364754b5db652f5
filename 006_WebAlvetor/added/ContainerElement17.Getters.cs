// ContainerElement17's element getters (akui, akuk, akum), which its Accept calls right after announcing each key
// (its locals are `var`, so the earlier scans left them): the rule of added/StyleRule.Getters.cs, the three element
// fields in declaration order (IndexedListElement, then the two Elements); Element-typed: ElementFactory.CreateElement
// (lead decision 2: no creator is shown for them); IndexedListElement: no subclass, no factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement17 {
	internal IndexedListElement akui() { if (keyList == null) { keyList = GetElement<IndexedListElement>(ManifestStrings.ResolveString(-42017223), false, null); } return keyList; }
	internal Element akuk() { if (firstElement == null) { firstElement = GetElement<Element>(ManifestStrings.ResolveString(-42018322), false, global::ElementFactory.CreateElement); } return firstElement; }
	internal Element akum() { if (secondElement == null) { secondElement = GetElement<Element>(ManifestStrings.ResolveString(-42072899), false, global::ElementFactory.CreateElement); } return secondElement; }
}
