using WebAlvetor.IG.Elements;

internal sealed partial class GoToAction {
	internal SlotElement GetSlot() { if (Slot == null) { Slot = GetElement<SlotElement>(ManifestStrings.ResolveString(-42023050), false, null); } return Slot; }
	internal ContainerElement15 GetTail() { if (Tail == null) { Tail = GetElement<ContainerElement15>(ManifestStrings.ResolveString(-42023100), false, null); } return Tail; }
	internal ImageElement2 GetLink() { if (Link == null) { Link = GetElement<ImageElement2>(ManifestStrings.ResolveString(-42024781), true, null); } return Link; }
	internal TextBlockElement2 GetSiblingElement() { if (Sibling == null) { Sibling = GetElement<TextBlockElement2>(ManifestStrings.ResolveString(-42023089), false, null); } return Sibling; }
	internal AtomicArrayElement<string> GetKeys() { if (Keys == null) { Keys = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42008893), true, AtomicTypes.Names); } return Keys; }
}
