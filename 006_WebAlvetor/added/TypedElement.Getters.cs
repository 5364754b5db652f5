// TypedElement's element getters/setters, which its Accept calls right after announcing keys -42012638 / -42030172.
using WebAlvetor.IG.Elements;

internal sealed partial class TypedElement
{
	internal ActionElement2 GetAction() { if (action == null) { action = GetElement<ActionElement2>(ManifestStrings.ResolveString(-42012638), false, null); } return action; }
	internal void SetAction(ActionElement2 value) { action = SetElement<ActionElement2>(ManifestStrings.ResolveString(-42012638), false, null, value); }
	internal SimpleElement3 GetContents() { if (contents == null) { contents = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42030172), false, global::ElementFactory.CreateListElement); } return contents; }
	internal void SetGoTo(SimpleElement3 value) { contents = SetElement<SimpleElement3>(ManifestStrings.ResolveString(-42030172), false, global::ElementFactory.CreateListElement, value); }
}
