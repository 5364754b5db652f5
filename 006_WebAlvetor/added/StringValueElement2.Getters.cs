// StringValueElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class StringValueElement2 {
	internal Element GetTarget() { if (Target == null) { Target = GetElement<Element>(ManifestStrings.ResolveString(-42019182), false, global::ElementFactory.CreateElement); } return Target; }
}
