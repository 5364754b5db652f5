using WebAlvetor.IG.Elements;

internal sealed partial class NamedTextElement2 {
	internal RectangleElement GetBounds() { if (bounds == null) { bounds = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42074090), false, null); } return bounds; }
	internal string GetPrimaryText() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
}
