// LabeledElement's entries as the structure walkers read them: gns = GetContent.
using WebAlvetor.IG.Elements;

internal sealed partial class LabeledElement {
	internal StyleRule gns() { return GetContent(); }
	// gnu = the one Element entry (-42019993; the object reference's target: PageRenderer and sv.ex compare its
	// object with the annotations', after CreateTypedElement built this reference from a structure element's kids).
	internal Element gnu() { return GetFallbackElement(); }
}
