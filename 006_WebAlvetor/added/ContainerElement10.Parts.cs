partial class ContainerElement10
{
	internal SampledFunction2 GetFirstPart() { if (firstPart == null) { firstPart = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42019971), true, null); } return firstPart; }
	internal SampledFunction2 GetSecondPart() { if (secondPart == null) { secondPart = GetElement<SampledFunction2>(ManifestStrings.ResolveString(-42020549), true, null); } return secondPart; }
}
