using WebAlvetor.IG.Elements;

internal sealed partial class FormFieldElement2 {
	internal void SetSource(Element value) { ownerElement = SetElement<Element>(ManifestStrings.ResolveString(-42071824), false, null, value); }
}
