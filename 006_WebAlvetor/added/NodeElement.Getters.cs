using WebAlvetor.IG.Elements;

internal sealed partial class NodeElement {
	internal NodeElement GetFirst() { if (First == null) { First = GetElement<NodeElement>(ManifestStrings.ResolveString(-42070440), false, null); } return First; }
	internal NodeElement GetSecond() { if (Second == null) { Second = GetElement<NodeElement>(ManifestStrings.ResolveString(-42008849), false, null); } return Second; }
	internal GroupElement15 GetHeader() { if (Header == null) { Header = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42011649), false, global::ElementFactory.CreateElement); } return Header; }
	internal GroupElement15 GetFooter() { if (Footer == null) { Footer = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42018506), false, global::ElementFactory.CreateElement); } return Footer; }
}
