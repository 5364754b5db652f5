// Restored for the build: the outline dictionary's two part getters Accept reads right after their keys (-42019971 and
// -42020549, the First/Last entries SampledFunction2, the outline item, reads the same way with GetFirst/GetLast), cached
// in the class's own firstPart/secondPart fields.
partial class ContainerElement10
{
	internal SampledFunction2 GetFirstPart() { if (firstPart == null) { firstPart = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42019971), true, null); } return firstPart; }
	internal SampledFunction2 GetSecondPart() { if (secondPart == null) { secondPart = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42020549), true, null); } return secondPart; }
}
