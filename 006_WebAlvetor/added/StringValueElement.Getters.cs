using WebAlvetor.IG.Elements;

internal sealed partial class StringValueElement {
	internal MatrixElement GetMatrix() { if (ChildElement == null) { ChildElement = GetElement<MatrixElement>(ManifestStrings.ResolveString(-42045357), false, null); } return ChildElement; }
}
