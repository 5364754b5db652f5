// Restored for the build: ArrayGroupElement.Accept reads its child array right after announcing key -42030862 into
// its own `Children` field (ArrayElement<Element>), but `GetChildren()` resolved to the base GroupElement15's getter
// (another key, -42070440, typed ArrayElement<GroupElement15>: CS0029). Its own getter, by igelem's rule for the
// element layer (cached field of the entry's type, key = the one Accept announces before the call, arrays read with
// GetArrayElement(key, false, true, false, ElementFactory.CreateElement) as ColorValue2's identical Children getter),
// hiding the base one.
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayGroupElement
{
	internal new ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42030862), false, true, false, global::ElementFactory.CreateElement); } return Children; }
}
