// ImageResourceElement's entries as the structure walker reads them: snz = GetColorSpace.
using WebAlvetor.IG.Elements;

internal sealed partial class ImageResourceElement {
	internal StyleRule snz() { return GetColorSpace(); }
	// sob/GetStream/SetStream = the one AppearanceStream entry (-42018388, reference required: sv.ex takes the stream
	// object from it, ElementTransformHelper gives a new content reference the placed stream with it); sod = the one
	// Element entry (-42018374: sv.ex reads the stream's owner from it right before).
	internal AppearanceStream sob() { return GetMask(); }
	internal AppearanceStream GetStream() { return GetMask(); }
	internal void SetStream(AppearanceStream value) { Mask = SetElement<AppearanceStream>(ManifestStrings.ResolveString(-42018388), true, null, value); }
	internal Element sod() { return GetResource(); }
}
