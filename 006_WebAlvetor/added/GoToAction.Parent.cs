// GoToAction's NoteElement entry, which its Accept reads as GetParent() right after its key (-42024774).
using WebAlvetor.IG.Elements;

internal sealed partial class GoToAction {
	internal new NoteElement GetParent() { if (Parent == null) { Parent = GetElement<NoteElement>(ManifestStrings.ResolveString(-42024774), true, null); } return Parent; }
}
