using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement21 {
	internal ContainerElement21 GetChild() { if (parent == null) { parent = GetElement<ContainerElement21>(ManifestStrings.ResolveString(-42063657), true, null); } return parent; }
}
