// FigureElement's element getters, which its Accept calls (under their obfuscated names) right after announcing each key
// and which the code no longer declares (the whole element layer lost these accessors): cached field of the entry's type
// (declaration order = Accept order), key = the one Accept announces before the call; GroupElement15 built with
// ElementFactory.CreateElement, as the code's other GroupElement15 getters (the rule of added/StyleRule.Getters.cs).
using WebAlvetor.IG.Elements;

internal sealed partial class FigureElement {
	internal GroupElement15 pzh() { if (Head == null) { Head = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070639), false, global::ElementFactory.CreateElement); } return Head; }
	internal GroupElement15 pzj() { if (Foot == null) { Foot = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070798), false, global::ElementFactory.CreateElement); } return Foot; }
}
