// SignatureFieldNode's entry setters: each stores with Element.SetElement under its getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class SignatureFieldNode {
	internal void SetProperties(PropertyElement2 value) { Properties = SetElement<PropertyElement2>(ManifestStrings.ResolveString(-42071027), false, null, value); }
	// SetAction (LinkBlock: the file specification it builds for the linked file or URL) = D, the one Element entry a
	// file specification goes in: the class is the PDF media clip data dictionary (its Accept reads Type, S (checked
	// against the MCD subtype), D -42071005, CT -42018408 (SetFieldName), P, Alt, PL, MH, BE in the spec's order; MH/BE,
	// the other Element entries, are the must-honour/best-effort dictionaries).
	internal void SetAction(Element value) { Content = SetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement, value); }
}
