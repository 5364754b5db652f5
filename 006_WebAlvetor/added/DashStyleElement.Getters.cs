using WebAlvetor.IG.Elements;

internal sealed partial class DashStyleElement {
	internal RectangleElement GetRect() { if (rectElement == null) { rectElement = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42045524), false, null); } return rectElement; }
	internal ContainerElement8 GetResources() { if (resourcesElement == null) { resourcesElement = GetElement<ContainerElement8>(ManifestStrings.ResolveString(-42045604), false, null); } return resourcesElement; }
	internal AtomicArrayElement<double> GetMatrix() { if (matrixElement == null) { matrixElement = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42045357), true, AtomicTypes.Numbers); } return matrixElement; }
}
