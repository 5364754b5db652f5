using WebAlvetor.IG.Elements;

internal sealed partial class FormFieldElement {
	internal ContainerElement20 GetChildBlock() { if (childBlock == null) { childBlock = GetElement<ContainerElement20>(ManifestStrings.ResolveString(-42009588), false, null); } return childBlock; }
}
