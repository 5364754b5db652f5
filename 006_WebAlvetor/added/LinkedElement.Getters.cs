using WebAlvetor.IG.Elements;

internal sealed partial class LinkedElement {
	internal GraphicElement GetGraphic() { if (Reference == null) { Reference = GetElement<GraphicElement>(ManifestStrings.ResolveString(-42009327), false, null); } return Reference; }
	internal Element GetTarget() { if (Target == null) { Target = GetElement<Element>(ManifestStrings.ResolveString(-42009233), false, global::ElementFactory.CreateElement); } return Target; }
}
