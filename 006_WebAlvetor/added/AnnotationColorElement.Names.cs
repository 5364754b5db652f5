// Restored for the build: the page layout reads an annotation colour element's rectangle as GetRect() (jiwpiior:
// "the first annotation colour element that has a rectangle overrides the bounds"): its one RectangleElement entry,
// read by AppearanceElement(). SetAppearanceElement (ElementExtensions.SetValueElement, 015's SetEntryValue) is that entry's
// setter: the getter's key and flags.
internal sealed partial class AnnotationColorElement
{
	internal RectangleElement GetRect() { return AppearanceElement(); }
	internal void SetAppearanceElement(RectangleElement value) { Appearance = SetElement<RectangleElement>(ManifestStrings.ResolveString(-42045524), false, null, value); }
}
