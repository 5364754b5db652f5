internal sealed partial class AnnotationColorElement
{
	internal RectangleElement GetRect() { return AppearanceElement(); }
	internal void SetAppearanceElement(RectangleElement value) { Appearance = SetElement<RectangleElement>(ManifestStrings.ResolveString(-42045524), false, null, value); }
}
