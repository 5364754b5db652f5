// ContainerElement18's StringValueElement entry, which its Accept reads as GetBody() right after its key and which
// the code no longer declares; the call bound to PageElement2.GetBody() (the annotation's page entry, a StyleRule:
// CS0029). Same rule as added/StyleRule.Getters.cs (cached field, sealed type: no factory); hidden over the base
// getter for ContainerElement18 receivers only, none of which reads the page through GetBody() (lead decision 3).
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement18 {
	internal new StringValueElement GetBody() { if (Body2 == null) { Body2 = GetElement<StringValueElement>(ManifestStrings.ResolveString(-42022237), false, null); } return Body2; }
}
