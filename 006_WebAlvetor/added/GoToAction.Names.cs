// GoToAction's SlotElement entry setter: stores with Element.SetElement under GetSlot's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class GoToAction {
	internal void SetSlot(SlotElement value) { Slot = SetElement<SlotElement>(ManifestStrings.ResolveString(-42023050), false, null, value); }
}
