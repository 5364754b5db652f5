// Line2's element getters aixa/aixc, which its Accept calls right after announcing each key (its locals are `var`,
// so the earlier scans left them): the rule of added/StyleRule.Getters.cs: the two element fields in declaration
// order (TypedElement, sealed: no factory; reference required, Accept ends the block for an inline one; then the
// Element entry: CreateElement, lead decision 2).
using WebAlvetor.IG.Elements;

sealed partial class Line2 {
	internal TypedElement aixa() { if (childGroup == null) { childGroup = GetElement<TypedElement>(ManifestStrings.ResolveString(-42011999), true, null); } return childGroup; }
	internal Element aixc() { if (childElement == null) { childElement = GetElement<Element>(ManifestStrings.ResolveString(-42011984), false, global::ElementFactory.CreateElement); } return childElement; }
}
