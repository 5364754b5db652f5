using WebAlvetor.IG.Elements;

internal sealed partial class CompositeElement4 {
	internal ColorSpaceElement GetPrimaryChild() { if (primaryChild == null) { primaryChild = GetElement<ColorSpaceElement>(ManifestStrings.ResolveString(-42018828), true, null); } return primaryChild; }
	internal ColorSpaceElement GetTertiaryChild() { if (secondaryChild == null) { secondaryChild = GetElement<ColorSpaceElement>(ManifestStrings.ResolveString(-42018850), false, null); } return secondaryChild; }
}
