// LabeledElement's entries as the structure walkers read them (sv.ex, PageRenderer): gns = GetContent (the
// StyleRule entry: the walker takes the PageRef it wraps as the current page). Left: gnu (the Element
// entry the walker takes as the referenced target: which ElementFactory creator its getter used is not shown).
using WebAlvetor.IG.Elements;

internal sealed partial class LabeledElement {
	internal StyleRule gns() { return GetContent(); }
	// gnu = the one Element entry (-42019993; the object reference's target: PageRenderer and sv.ex compare its
	// object with the annotations', after CreateTypedElement built this reference from a structure element's kids).
	internal Element gnu() { return GetFallbackElement(); }
}
