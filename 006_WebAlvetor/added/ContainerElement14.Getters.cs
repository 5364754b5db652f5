// ContainerElement14's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement14 {
	internal string GetSource() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
	internal ArrayElement<Element> GetParts() { if (Parts == null) { Parts = GetArrayElement<Element>(ManifestStrings.ResolveString(-42018219), false, true, false, global::ElementFactory.CreateElement); } return Parts; }
	internal GroupElement16 GetFooter() { if (Footer == null) { Footer = GetElement<GroupElement16>(ManifestStrings.ResolveString(-42072913), false, null); } return Footer; }
	internal string GetText() { return GetStringValue(ManifestStrings.ResolveString(-42074012)); }
	internal ArrayElement<Element> GetNotes() { if (Notes == null) { Notes = GetArrayElement<Element>(ManifestStrings.ResolveString(-42018137), false, true, false, global::ElementFactory.CreateElement); } return Notes; }
}
