// ContainerElement12's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors): cached field of the entry's type (declaration order =
// Accept order), key = the one Accept announces before the call; the array read with GetArrayElement and the flags of
// ValueElement.CreateGroupArray, Element entries and items built with ElementFactory.CreateElement (the rule of
// added/StyleRule.Getters.cs and the other *.Getters.cs files).
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement12 {
	internal ArrayElement<Element> GetChildElements() { if (childElements == null) { childElements = GetArrayElement<Element>(ManifestStrings.ResolveString(-42070753), false, true, false, global::ElementFactory.CreateElement); } return childElements; }
	internal Element GetCachedElement() { if (cachedElement == null) { cachedElement = GetElement<Element>(ManifestStrings.ResolveString(-42019563), false, global::ElementFactory.CreateElement); } return cachedElement; }
}
