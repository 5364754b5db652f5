// ContainerElement19's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement19 {
	internal GroupElement15 GetChildElementOne() { if (ChildElementOne == null) { ChildElementOne = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42055399), false, global::ElementFactory.CreateElement); } return ChildElementOne; }
	internal GroupElement15 GetChildElementTwo() { if (ChildElementTwo == null) { ChildElementTwo = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070997), false, global::ElementFactory.CreateElement); } return ChildElementTwo; }
	internal GroupElement15 GetChildElementThree() { if (ChildElementThree == null) { ChildElementThree = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return ChildElementThree; }
	internal GroupElement15 GetChildElementFour() { if (ChildElementFour == null) { ChildElementFour = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070981), false, global::ElementFactory.CreateElement); } return ChildElementFour; }
	internal GroupElement15 GetChildElementFive() { if (ChildElementFive == null) { ChildElementFive = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070018), false, global::ElementFactory.CreateElement); } return ChildElementFive; }
	internal GroupElement15 GetChildElementSix() { if (ChildElementSix == null) { ChildElementSix = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070025), false, global::ElementFactory.CreateElement); } return ChildElementSix; }
	internal GroupElement15 GetChildElementSeven() { if (ChildElementSeven == null) { ChildElementSeven = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070068), false, global::ElementFactory.CreateElement); } return ChildElementSeven; }
	internal GroupElement15 GetChildElementEight() { if (ChildElementEight == null) { ChildElementEight = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070075), false, global::ElementFactory.CreateElement); } return ChildElementEight; }
	internal GroupElement15 GetChildElementNine() { if (ChildElementNine == null) { ChildElementNine = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42070062), false, global::ElementFactory.CreateElement); } return ChildElementNine; }
	internal GroupElement15 GetChildElementTen() { if (ChildElementTen == null) { ChildElementTen = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42055357), false, global::ElementFactory.CreateElement); } return ChildElementTen; }
}
