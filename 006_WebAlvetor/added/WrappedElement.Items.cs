// WrappedElement is an array-based colour space.
using WebAlvetor.IG.Elements;

internal sealed partial class WrappedElement {
	internal ArrayValueElement GetContent() { return GetElementAt<ArrayValueElement>(1, false, null); }
}
