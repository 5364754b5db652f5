// GroupElement12's entry setters: each stores with Element.SetElement under its getter's key and flags
// (SetFieldArray: GetItems').
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement12 {
	internal void SetDefaultResources(ContainerElement8 value) { Container = SetElement<ContainerElement8>(ManifestStrings.ResolveString(-42009371), false, null, value); }
	// FormDocument's field array (GetItems/SetFieldArray: the form's fields, an ArrayElement<CompositeElement5>) = the first of
	// the two entries of that type (-42024209); the other (-42011760) is under the key the line annotation reads
	// its CO entry under, i.e. the calculation order.
	internal void SetFieldArray(ArrayElement<CompositeElement5> value) { Items = SetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42024209), false, true, false, global::ElementFactory.CreateElementOrDefault, value); }
}
