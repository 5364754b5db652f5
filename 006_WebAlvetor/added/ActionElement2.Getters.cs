// ActionElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ActionElement2 {
	internal Element GetOwner() { if (Owner == null) { Owner = GetElement<Element>(ManifestStrings.ResolveString(-42030103), false, global::ElementFactory.CreateElement); } return Owner; }
	internal ArrayElement<MeasureElement2> GetItems() { if (Items == null) { Items = GetArrayElement<MeasureElement2>(ManifestStrings.ResolveString(-42030133), false, true, false, null); } return Items; }
	internal Element GetFallback() { if (Fallback == null) { Fallback = GetElement<Element>(ManifestStrings.ResolveString(-42030178), false, global::ElementFactory.CreateElement); } return Fallback; }
}
