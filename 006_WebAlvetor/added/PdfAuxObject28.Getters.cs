using WebAlvetor.IG.Elements;

internal sealed partial class PdfAuxObject28 {
	internal CompositeElement2 GetChild() { if (child == null) { child = GetElement<CompositeElement2>(ManifestStrings.ResolveString(-42011611), true, null); } return child; }
}
