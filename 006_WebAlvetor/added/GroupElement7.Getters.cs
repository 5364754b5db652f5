// GroupElement7's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement7 {
	internal ArrayElement<ResourceLinkElement> GetChildEntries() { if (childEntries == null) { childEntries = GetArrayElement<ResourceLinkElement>(ManifestStrings.ResolveString(-42019902), false, true, false, null); } return childEntries; }
	internal AtomicArrayElement<string> GetLabels() { if (labels == null) { labels = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42020107), true, AtomicTypes.Names); } return labels; }
}
