using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement12 {
	internal ContainerElement8 GetDefaultResources() { if (Container == null) { Container = GetElement<ContainerElement8>(ManifestStrings.ResolveString(-42009371), false, null); } return Container; }
	internal ArrayElement<CompositeElement5> GetItems() { if (Items == null) { Items = GetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42024209), false, true, false, global::ElementFactory.CreateElementOrDefault); } return Items; }
	internal ArrayElement<CompositeElement5> GetEntries() { if (Entries == null) { Entries = GetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42011760), false, true, false, global::ElementFactory.CreateElementOrDefault); } return Entries; }
	internal Element GetData() { if (Data == null) { Data = GetElement<Element>(ManifestStrings.ResolveString(-42018153), false, global::ElementFactory.CreateElement); } return Data; }
}
