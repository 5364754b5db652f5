// MeasureElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class MeasureElement2 {
	internal GroupElement15 GetChild() { if (child == null) { child = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42067397), false, global::ElementFactory.CreateElement); } return child; }
}
