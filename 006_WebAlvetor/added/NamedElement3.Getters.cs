// NamedElement3's Element entry, which its Accept reads as LinkedElement() right after its key (-42018666) and which
// the code no longer declares (the name bound to the type LinkedElement: CS1955): the rule of added/StyleRule.Getters.cs
// under the name Accept uses; Element-typed: CreateElement (lead decision 2).
using WebAlvetor.IG.Elements;

internal sealed partial class NamedElement3 {
	internal Element LinkedElement() { if (innerElement == null) { innerElement = GetElement<Element>(ManifestStrings.ResolveString(-42018666), false, global::ElementFactory.CreateElement); } return innerElement; }
}
