// GoToAction's Accept reads its NoteElement entry as GetParent() (key -42024774, announced right before),
// which Element's own GetParent() (the wrapper's parent) answers with the wrong type: the entry getter
// under that name, hiding the base one for GoToAction receivers, by the rule of its other getters
// (added/GoToAction.Getters.cs: cached field, reference required as Accept checks, sealed type).
using WebAlvetor.IG.Elements;

internal sealed partial class GoToAction {
	internal new NoteElement GetParent() { if (Parent == null) { Parent = GetElement<NoteElement>(ManifestStrings.ResolveString(-42024774), true, null); } return Parent; }
}
