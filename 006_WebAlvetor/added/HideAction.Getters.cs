// HideAction's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class HideAction {
	internal Element GetTarget() { if (target == null) { target = GetElement<Element>(ManifestStrings.ResolveString(-42055035), false, global::ElementFactory.CreateElement); } return target; }
}
