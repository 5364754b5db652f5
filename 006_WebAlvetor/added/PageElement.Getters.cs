using WebAlvetor.IG.Elements;

sealed partial class PageElement {
	internal GroupElement16 GetHeader() { if (Header == null) { Header = GetElement<GroupElement16>(ManifestStrings.ResolveString(-42072913), false, null); } return Header; }
	internal SimpleElement2 GetFooterElement() { if (Footer == null) { Footer = GetElement<SimpleElement2>(ManifestStrings.ResolveString(-42023296), false, global::ElementFactory.CreateIndirectElement); } return Footer; }
	internal string GetSource() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
	internal AtomicArrayElement<double> GetNumberBuffer() { if (NumberBuffer == null) { NumberBuffer = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42019827), true, AtomicTypes.Numbers); } return NumberBuffer; }
	internal AtomicArrayElement<string> GetStringBuffer() { if (StringBuffer == null) { StringBuffer = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42023202), true, AtomicTypes.Names); } return StringBuffer; }
	internal AtomicArrayElement<double> GetRatios() { if (Ratios == null) { Ratios = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), true, AtomicTypes.Numbers); } return Ratios; }
	internal Element GetBodyElement() { if (Body == null) { Body = GetElement<Element>(ManifestStrings.ResolveString(-42072899), false, global::ElementFactory.CreateElement); } return Body; }
	internal ArrayElement<Element> GetChildElements() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42018137), false, true, false, global::ElementFactory.CreateElement); } return Children; }
}
