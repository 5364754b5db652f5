using WebAlvetor.IG.Elements;

internal sealed partial class FigureElement {
	internal GroupElement15 GetHead() { if (Head == null) { Head = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070639), false, global::ElementFactory.CreateElement); } return Head; }
	internal GroupElement15 GetFoot() { if (Foot == null) { Foot = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070798), false, global::ElementFactory.CreateElement); } return Foot; }
}
