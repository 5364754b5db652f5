// ContainerElement15's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement15 {
	internal ArrayElement<Element> GetChildrenFirst() { if (ChildrenFirst == null) { ChildrenFirst = GetArrayElement<Element>(ManifestStrings.ResolveString(-42070790), false, true, false, global::ElementFactory.CreateElement); } return ChildrenFirst; }
	internal ArrayElement<Element> GetChildrenSecond() { if (ChildrenSecond == null) { ChildrenSecond = GetArrayElement<Element>(ManifestStrings.ResolveString(-42021675), false, true, false, global::ElementFactory.CreateElement); } return ChildrenSecond; }
	internal ArrayElement<Element> GetChildrenThird() { if (ChildrenThird == null) { ChildrenThird = GetArrayElement<Element>(ManifestStrings.ResolveString(-42021598), false, true, false, global::ElementFactory.CreateElement); } return ChildrenThird; }
	internal ArrayElement<Element> GetChildrenFourth() { if (ChildrenFourth == null) { ChildrenFourth = GetArrayElement<Element>(ManifestStrings.ResolveString(-42021684), false, true, false, global::ElementFactory.CreateElement); } return ChildrenFourth; }
	internal ArrayElement<Element> GetChildrenFifth() { if (ChildrenFifth == null) { ChildrenFifth = GetArrayElement<Element>(ManifestStrings.ResolveString(-42021576), false, true, false, global::ElementFactory.CreateElement); } return ChildrenFifth; }
}
