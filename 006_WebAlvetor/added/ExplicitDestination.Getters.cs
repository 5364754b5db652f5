// ExplicitDestination's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ExplicitDestination {
	internal Element GetDestination() { if (Destination == null) { Destination = GetElement<Element>(ManifestStrings.ResolveString(-42012664), false, global::ElementFactory.CreateElement); } return Destination; }
}
