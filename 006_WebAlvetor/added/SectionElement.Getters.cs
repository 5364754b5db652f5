// SectionElement's element getter, which its Accept calls right after announcing "Cell:Scope".
using WebAlvetor.IG.Elements;

internal sealed partial class SectionElement {
	internal Element GetTarget() { if (Target == null) { Target = GetElement<Element>("Cell:Scope", false, global::ElementFactory.CreateElement); } return Target; }
}
