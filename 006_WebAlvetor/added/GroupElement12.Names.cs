// GroupElement12's entries as other code reads and writes them under other names: each name pair is the one
// field of its element type (GetDefaultResources/SetDefaultResources = ContainerElement8); the getter is the one Accept uses, setters store with Element.SetElement
// under that getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement12 {
	internal ContainerElement8 GetDefaultResources() { return GetContainer(); }
	internal void SetDefaultResources(ContainerElement8 value) { Container = SetElement<ContainerElement8>(ManifestStrings.ResolveString(-42009371), false, null, value); }
	// FormDocument's GetFieldArray/SetFieldArray (the form's fields, an ArrayElement<CompositeElement5>) = the first of
	// the two entries of that type (-42024209); the other (-42011760) is under the key the line annotation reads
	// its CO entry under, i.e. the calculation order.
	internal ArrayElement<CompositeElement5> GetFieldArray() { return GetItems(); }
	internal void SetFieldArray(ArrayElement<CompositeElement5> value) { Items = SetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42024209), false, true, false, global::ElementFactory.CreateElementOrDefault, value); }
}
