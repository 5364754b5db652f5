using WebAlvetor.IG.Elements;

internal sealed partial class ChoiceFieldNode {
	internal SourceElement GetSource() { if (Source == null) { Source = GetElement<SourceElement>(ManifestStrings.ResolveString(-42029519), true, null); } return Source; }
	internal StyledElement3 GetAnnotation() { if (Annotation == null) { Annotation = GetElement<StyledElement3>(ManifestStrings.ResolveString(-42022492), true, null); } return Annotation; }
}
