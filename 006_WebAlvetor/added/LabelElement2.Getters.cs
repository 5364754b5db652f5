using WebAlvetor.IG.Elements;

internal sealed partial class LabelElement2 {
	internal MeasuredElement GetStyle() { if (Style == null) { Style = GetElement<MeasuredElement>(ManifestStrings.ResolveString(-42055035), false, null); } return Style; }
}
