// ChildElement is an array-based colour space.
using WebAlvetor.IG.Elements;

internal sealed partial class ChildElement {
	internal TransformElement GetTransform() { return GetElementAt<TransformElement>(1, false, null); }
}
