// CompositeElement5's value entries as FormDocument writes them (SetValue: a field's value, set to a string or name
// Element; SetDefaultValue: moved from a child to its parent when fields merge): the first two of its three Element
// entries, which its Accept reads one after the other right after the flags (GetFirstLink, GetSecondLink), value
// before default value as the public form field dictionary orders them. Setters store with Element.SetElement under
// the getter's key and flags.
using WebAlvetor.IG.Elements;

internal partial class CompositeElement5 {
	internal void SetValue(Element value) { FirstLink = SetElement<Element>(ManifestStrings.ResolveString(-42073366), false, null, value); }
	internal void SetDefaultValue(Element value) { SecondLink = SetElement<Element>(ManifestStrings.ResolveString(-42011947), false, null, value); }
}
