// SectionElement's element getter, which its Accept calls right after announcing "Cell:Scope" and which the code no
// longer declares (the whole element layer lost these accessors): cached in its one Element field Target (the hook
// clears it), read under the key Accept announces before the call, built with ElementFactory.CreateElement, the
// general factory (the rule of added/ActionElement2.Getters.cs); Accept ends no open block for it: no reference
// required.
using WebAlvetor.IG.Elements;

internal sealed partial class SectionElement {
	internal Element qah() { if (Target == null) { Target = GetElement<Element>("Cell:Scope", false, global::ElementFactory.CreateElement); } return Target; }
}
