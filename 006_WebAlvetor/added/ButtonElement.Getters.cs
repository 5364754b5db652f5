using WebAlvetor.IG.Elements;

internal sealed partial class ButtonElement {
	internal ImageElement4 GetActionTarget() { if (actionTarget == null) { actionTarget = GetElement<ImageElement4>(ManifestStrings.ResolveString(-42070282), false, null); } return actionTarget; }
}
