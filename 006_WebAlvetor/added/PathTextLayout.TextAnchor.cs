// Restored for the build: the anchor LayoutOnPath picks from the horizontal text offset (missing from every copy);
// its members are the names the code uses, only compared by name.
internal sealed partial class PathTextLayout
{
	private enum TextAnchor
	{
		Start,
		Middle,
		End,
	}
}
