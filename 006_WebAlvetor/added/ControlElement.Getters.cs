using WebAlvetor.IG.Elements;

internal sealed partial class ControlElement {
	internal ContainerElement20 GetSettings() { if (ChildGroup == null) { ChildGroup = GetElement<ContainerElement20>(ManifestStrings.ResolveString(-42009588), false, null); } return ChildGroup; }
}
