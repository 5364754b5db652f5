using WebAlvetor.IG.Elements;

internal sealed partial class ArrayGroupElement
{
	internal new ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42030862), false, true, false, global::ElementFactory.CreateElement); } return Children; }
}
