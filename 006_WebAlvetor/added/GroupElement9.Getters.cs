// GroupElement9's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement9 {
	internal ArrayElement<ResourceLinkElement> GetHeaderItems() { if (headerItems == null) { headerItems = GetArrayElement<ResourceLinkElement>(ManifestStrings.ResolveString(-42023544), false, true, false, null); } return headerItems; }
	internal ArrayElement<ResourceLinkElement> GetFooterItems() { if (footerItems == null) { footerItems = GetArrayElement<ResourceLinkElement>(ManifestStrings.ResolveString(-42023551), false, true, false, null); } return footerItems; }
	internal ArrayElement<GroupElement7> GetResources() { if (resources == null) { resources = GetArrayElement<GroupElement7>(ManifestStrings.ResolveString(-42071035), false, true, false, null); } return resources; }
	internal ArrayElement<Element> GetDecorations() { if (decorations == null) { decorations = GetArrayElement<Element>(ManifestStrings.ResolveString(-42019926), false, true, false, global::ElementFactory.CreateElement); } return decorations; }
	internal ArrayElement<Element> GetOverlays() { if (overlays == null) { overlays = GetArrayElement<Element>(ManifestStrings.ResolveString(-42019919), false, true, false, global::ElementFactory.CreateElement); } return overlays; }
	internal ArrayElement<ResourceLinkElement> GetBodyItems() { if (bodyItems == null) { bodyItems = GetArrayElement<ResourceLinkElement>(ManifestStrings.ResolveString(-42020007), false, true, false, null); } return bodyItems; }
}
