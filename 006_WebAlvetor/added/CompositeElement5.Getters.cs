using WebAlvetor.IG.Elements;

internal partial class CompositeElement5 {
	internal Element GetFirstLink() { if (FirstLink == null) { FirstLink = GetElement<Element>(ManifestStrings.ResolveString(-42073366), false, global::ElementFactory.CreateElement); } return FirstLink; }
	internal Element GetSecondLink() { if (SecondLink == null) { SecondLink = GetElement<Element>(ManifestStrings.ResolveString(-42011947), false, global::ElementFactory.CreateElement); } return SecondLink; }
	internal ChildGroupElement2 GetKind() { if (Kind == null) { Kind = GetElement<ChildGroupElement2>(ManifestStrings.ResolveString(-42073682), false, null); } return Kind; }
	internal Element GetThirdLink() { if (ThirdLink == null) { ThirdLink = GetElement<Element>(ManifestStrings.ResolveString(-42024122), false, global::ElementFactory.CreateElement); } return ThirdLink; }
	// The field's parent (-42010631, the key CreateFieldElement walks up through) and kids (-42021727, the key it reads
	// the kids under), built like the field itself with CreateElementOrDefault (a node without a field type is still a
	// CompositeElement5); the element entries (-42024090) with CreateElement. Accept and FormDocument read them as
	// GetLinkedNode/GetChildItems/GetElementItems; FormDocument writes them with SetParent(field)/SetKids().
	internal CompositeElement5 GetLinkedNode() { if (LinkedNode == null) { LinkedNode = GetElement<CompositeElement5>(ManifestStrings.ResolveString(-42010631), false, global::ElementFactory.CreateElementOrDefault); } return LinkedNode; }
	internal ArrayElement<CompositeElement5> GetChildItems() { if (ChildItems == null) { ChildItems = GetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42021727), false, true, false, global::ElementFactory.CreateElementOrDefault); } return ChildItems; }
	internal ArrayElement<Element> GetElementItems() { if (ElementItems == null) { ElementItems = GetArrayElement<Element>(ManifestStrings.ResolveString(-42024090), false, true, false, global::ElementFactory.CreateElement); } return ElementItems; }
	internal void SetParent(CompositeElement5 value) { LinkedNode = SetElement<CompositeElement5>(ManifestStrings.ResolveString(-42010631), false, null, value); }
	internal void SetKids(ArrayElement<CompositeElement5> value) { ChildItems = SetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42021727), false, true, false, global::ElementFactory.CreateElementOrDefault, value); }
	internal void SetElementItems(ArrayElement<Element> value) { ElementItems = SetArrayElement<Element>(ManifestStrings.ResolveString(-42024090), false, true, false, global::ElementFactory.CreateElement, value); }
}
