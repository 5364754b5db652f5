// TypedElement's element getters/setters (its Accept calls GetAction()/GetContents() right after announcing keys
// -42012638 / -42030172 and clears the cached fields action/contents; the rule of added/ActionElement2.Getters.cs):
// ActionElement2 built directly (null factory, as GoToAction's concrete entries), SimpleElement3 with the list
// creator its siblings use for that type. aic.cs sets them as SetAction(new ActionElement2(…)) and SetGoTo(action),
// where action is a GoToAction, a SimpleElement3: SetGoTo = the contents setter (the one SimpleElement3 entry).
using WebAlvetor.IG.Elements;

internal sealed partial class TypedElement
{
	internal ActionElement2 GetAction() { if (action == null) { action = GetElement<ActionElement2>(ManifestStrings.ResolveString(-42012638), false, null); } return action; }
	internal void SetAction(ActionElement2 value) { action = SetElement<ActionElement2>(ManifestStrings.ResolveString(-42012638), false, null, value); }
	internal SimpleElement3 GetContents() { if (contents == null) { contents = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42030172), false, global::ElementFactory.CreateListElement); } return contents; }
	internal void SetGoTo(SimpleElement3 value) { contents = SetElement<SimpleElement3>(ManifestStrings.ResolveString(-42030172), false, global::ElementFactory.CreateListElement, value); }
}
