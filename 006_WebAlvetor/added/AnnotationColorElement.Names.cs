internal sealed partial class AnnotationColorElement
{
	internal void SetAppearanceElement(RectangleElement value) { Appearance = SetElement<RectangleElement>(ManifestStrings.ResolveString(-42045524), false, null, value); }
}
