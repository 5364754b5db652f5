// GroupElement9's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement9 {
	internal ArrayElement<ResourceLinkElement> GetHeaderItems() { if (headerItems == null) { headerItems = GetArrayElement<ResourceLinkElement>(ManifestStrings.ResolveString(-42023544), false, true, false, null); } return headerItems; }
	internal ArrayElement<ResourceLinkElement> GetFooterItems() { if (footerItems == null) { footerItems = GetArrayElement<ResourceLinkElement>(ManifestStrings.ResolveString(-42023551), false, true, false, null); } return footerItems; }
	internal ArrayElement<GroupElement7> GetResources() { if (resources == null) { resources = GetArrayElement<GroupElement7>(ManifestStrings.ResolveString(-42071035), false, true, false, null); } return resources; }
	internal ArrayElement<Element> GetDecorations() { if (decorations == null) { decorations = GetArrayElement<Element>(ManifestStrings.ResolveString(-42019926), false, true, false, global::ElementFactory.CreateElement); } return decorations; }
	internal ArrayElement<Element> GetOverlays() { if (overlays == null) { overlays = GetArrayElement<Element>(ManifestStrings.ResolveString(-42019919), false, true, false, global::ElementFactory.CreateElement); } return overlays; }
	internal ArrayElement<ResourceLinkElement> GetBodyItems() { if (bodyItems == null) { bodyItems = GetArrayElement<ResourceLinkElement>(ManifestStrings.ResolveString(-42020007), false, true, false, null); } return bodyItems; }
}
