using WebAlvetor.IG.Elements;

internal sealed partial class TextElement5 {
	internal MeasuredElement GetContent() { if (Content == null) { Content = GetElement<MeasuredElement>(ManifestStrings.ResolveString(-42055035), false, null); } return Content; }
}
