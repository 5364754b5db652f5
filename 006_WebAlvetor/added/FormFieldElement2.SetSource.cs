// Restored for the build: FormFieldElement2.SetSource(Element) (AxisGizmo sets a field's source element right after its
// name and padding), declared nowhere. The class's one Element entry is GetOwnerElement's (key -42071824, cached in
// ownerElement, cleared by the cache hook); the setter is the element layer's SetElement twin of such a getter, as the
// other elements' Set* of Element entries (`field = SetElement<Element>(key, false, null, value)`).
using WebAlvetor.IG.Elements;

internal sealed partial class FormFieldElement2 {
	internal void SetSource(Element value) { ownerElement = SetElement<Element>(ManifestStrings.ResolveString(-42071824), false, null, value); }
}
