// ImageResourceElement's AppearanceStream entry setter.
using WebAlvetor.IG.Elements;

internal sealed partial class ImageResourceElement {
	// GetMask/SetStream = the one AppearanceStream entry (-42018388, reference required: StructureTree.Walkers.cs takes the stream
	// object from it, ElementTransformHelper gives a new content reference the placed stream with it); GetResource = the one
	// Element entry (-42018374: StructureTree.Walkers.cs reads the stream's owner from it right before).
	internal void SetStream(AppearanceStream value) { Mask = SetElement<AppearanceStream>(ManifestStrings.ResolveString(-42018388), true, null, value); }
}
