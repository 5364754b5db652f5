// ActionElement2 is the rich-media parameters dictionary.
using WebAlvetor.IG.Elements;

internal sealed partial class ActionElement2 {
	internal void SetUri(Element value) { Owner = SetElement<Element>(ManifestStrings.ResolveString(-42030103), false, global::ElementFactory.CreateElement, value); }
}
