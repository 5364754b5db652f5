internal sealed partial class ActionElement {
	internal void SetTarget(string value) { SetNormalCaption(value); }
}
