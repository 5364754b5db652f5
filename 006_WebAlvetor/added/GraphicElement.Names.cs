// GraphicElement's entries as AxisGizmo reads and writes them; setters store with Element.SetElement under the getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class GraphicElement {
	internal void SetBackground(NumericArrayElement2 value) { Background = SetElement<NumericArrayElement2>(ManifestStrings.ResolveString(-42070764), false, null, value); }
	internal void SetNames(ContainerElement12 value) { Names = SetElement<ContainerElement12>(ManifestStrings.ResolveString(-42012017), false, null, value); }
	internal void SetLink(NamedElement6 value) { Link = SetElement<NamedElement6>(ManifestStrings.ResolveString(-42011671), false, null, value); }
	internal void SetField(FormFieldElement2 value) { Field = SetElement<FormFieldElement2>(ManifestStrings.ResolveString(-42071027), false, null, value); }
}
