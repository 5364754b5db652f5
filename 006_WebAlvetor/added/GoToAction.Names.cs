// GoToAction's entries as other code reads and writes them under other names: each name pair is the one
// field of its element type (GetSlot/SetSlot = SlotElement); the getter is the one Accept uses, setters store with Element.SetElement
// under that getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class GoToAction {
	internal SlotElement GetSlot() { return GetHead(); }
	internal void SetSlot(SlotElement value) { Head = SetElement<SlotElement>(ManifestStrings.ResolveString(-42023050), false, null, value); }
}
