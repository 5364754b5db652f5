using WebAlvetor.IG.Elements;

internal sealed partial class SignatureFieldNode {
	internal PropertyElement2 GetProperties() { if (Properties == null) { Properties = GetElement<PropertyElement2>(ManifestStrings.ResolveString(-42071027), false, null); } return Properties; }
	internal ChildGroupElement GetChildren() { if (Children == null) { Children = GetElement<ChildGroupElement>(ManifestStrings.ResolveString(-42018415), false, null); } return Children; }
	internal Element GetContent() { if (Content == null) { Content = GetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return Content; }
	internal AtomicArrayElement<string> GetOptionValues() { if (OptionValues == null) { OptionValues = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42018329), true, AtomicTypes.Names); } return OptionValues; }
	// The last two Element entries, whose Accept locals are declared together.
	internal Element GetAuxiliary() { if (Auxiliary == null) { Auxiliary = GetElement<Element>(ManifestStrings.ResolveString(-42018322), false, global::ElementFactory.CreateElement); } return Auxiliary; }
	internal Element GetAdditional() { if (Additional == null) { Additional = GetElement<Element>(ManifestStrings.ResolveString(-42072899), false, global::ElementFactory.CreateElement); } return Additional; }
}
