// ConfigElement's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration
// order = Accept order), key = the one Accept announces before the call (the rule of added/StyleRule.Getters.cs).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ConfigElement {
	internal SampleElement GetKind() { if (Kind == null) { Kind = GetElement<SampleElement>(ManifestStrings.ResolveString(-42070764), false, global::ElementFactory.CreateElement); } return Kind; }
	internal Element GetLabel() { if (Label == null) { Label = GetElement<Element>(ManifestStrings.ResolveString(-42023622), false, global::ElementFactory.CreateElement); } return Label; }
	internal SampleElement GetStyle() { if (Style == null) { Style = GetElement<SampleElement>(ManifestStrings.ResolveString(-42023632), false, global::ElementFactory.CreateElement); } return Style; }
	internal Element GetHeader() { if (Header == null) { Header = GetElement<Element>(ManifestStrings.ResolveString(-42023797), false, global::ElementFactory.CreateElement); } return Header; }
	internal Element GetFooter() { if (Footer == null) { Footer = GetElement<Element>(ManifestStrings.ResolveString(-42054917), false, global::ElementFactory.CreateElement); } return Footer; }
	internal Element GetPrefix() { if (Prefix == null) { Prefix = GetElement<Element>(ManifestStrings.ResolveString(-42023666), false, global::ElementFactory.CreateElement); } return Prefix; }
	internal Element GetSuffix() { if (Suffix == null) { Suffix = GetElement<Element>(ManifestStrings.ResolveString(-42023743), false, global::ElementFactory.CreateElement); } return Suffix; }
	internal Element GetBody() { if (Body == null) { Body = GetElement<Element>(ManifestStrings.ResolveString(-42045480), false, global::ElementFactory.CreateElement); } return Body; }
	// The four entries whose Accept locals are written without a space (`ArrayElement<Element>P=GetChildren();`), which
	// the scans missed: keys as announced, fields in declaration order; items Element-typed: CreateElement (lead
	// decision 2; the static ClassCache.Factory the class keeps, filled by nobody now, shows one entry used a cached
	// creator, but not which creator); string array: Names (lead decision 1).
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42071005), false, true, false, global::ElementFactory.CreateElement); } return Children; }
	internal ArrayElement<Element> GetExtras() { if (Extras == null) { Extras = GetArrayElement<Element>(ManifestStrings.ResolveString(-42072043), false, true, false, global::ElementFactory.CreateElement); } return Extras; }
	internal AtomicArrayElement<string> GetTags() { if (Tags == null) { Tags = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42045463), true, AtomicTypes.Names); } return Tags; }
	internal AtomicArrayElement<double> GetWeights() { if (Weights == null) { Weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42023676), true, AtomicTypes.Numbers); } return Weights; }
}
