// ChildGroupElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ChildGroupElement {
	internal ArrayElement<ContainerElement17> GetFirstChildren() { if (firstChildren == null) { firstChildren = GetArrayElement<ContainerElement17>(ManifestStrings.ResolveString(-42017225), false, true, false, null); } return firstChildren; }
	internal ArrayElement<ContainerElement17> GetSecondChildren() { if (secondChildren == null) { secondChildren = GetArrayElement<ContainerElement17>(ManifestStrings.ResolveString(-42067397), false, true, false, null); } return secondChildren; }
	internal ArrayElement<ContainerElement17> GetThirdChildren() { if (thirdChildren == null) { thirdChildren = GetArrayElement<ContainerElement17>(ManifestStrings.ResolveString(-42017268), false, true, false, null); } return thirdChildren; }
}
