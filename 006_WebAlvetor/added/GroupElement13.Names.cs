// GroupElement13's entries as StyleRule's Accept reads them when it looks an inherited value up the chain:
// aghd = GetNested (the one GroupElement13 entry: the next node up), aghj = GetTrailer (the one
// ContainerElement8 entry, read where StyleRule's own entry of that type and key is missing), aghl =
// GetCaption (the RectangleElement entry under the key of StyleRule's first rectangle, for which the lookup
// is made); the obfuscated names follow the entries' get/set order (aghd/aghe … aghj/aghk, aghl/aghm).
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement13 {
	internal GroupElement13 aghd() { return GetNested(); }
	internal ContainerElement8 aghj() { return GetTrailer(); }
	internal RectangleElement aghl() { return GetCaption(); }
}
