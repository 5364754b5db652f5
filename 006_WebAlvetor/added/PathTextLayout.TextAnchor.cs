// The anchor LayoutOnPath picks from the horizontal text offset.
internal sealed partial class PathTextLayout
{
	private enum TextAnchor
	{
		Start,
		Middle,
		End,
	}
}
