using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement18 {
	internal new StringValueElement GetBody() { if (Body2 == null) { Body2 = GetElement<StringValueElement>(ManifestStrings.ResolveString(-42022237), false, null); } return Body2; }
}
