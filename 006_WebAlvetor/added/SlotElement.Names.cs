using WebAlvetor.IG.Elements;

internal sealed partial class SlotElement {
	internal void SetContent(ReferenceNode2 value) { FirstSlot = SetElement<ReferenceNode2>(ManifestStrings.ResolveString(-42070790), true, null, value); }
	internal void SetFileSpec(ReferenceNode2 value) { FirstSlot = SetElement<ReferenceNode2>(ManifestStrings.ResolveString(-42070790), true, null, value); }
}
