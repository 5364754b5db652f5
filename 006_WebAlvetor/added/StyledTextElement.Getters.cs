using WebAlvetor.IG.Elements;

internal sealed partial class StyledTextElement {
	internal GraphicElement2 GetContent() { if (Content == null) { Content = GetElement<GraphicElement2>(ManifestStrings.ResolveString(-42073340), true, null); } return Content; }
	internal AtomicArrayElement<double> GetOffsets() { if (Offsets == null) { Offsets = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42031339), true, AtomicTypes.Numbers); } return Offsets; }
	internal Element GetOwner() { if (Owner == null) { Owner = GetElement<Element>(ManifestStrings.ResolveString(-42022160), false, global::ElementFactory.CreateElement); } return Owner; }
	internal TypedArrayElement GetExtra() { if (Extra == null) { Extra = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42031258), true, global::ElementFactory.CreateElement); } return Extra; }
}
