// Restored for the build: StyledElementBase reads a solid paint server's colour and opacity as GetColor() /
// GetOpacity() ("An opacity of -1 still counts as visible"); LabelledWidthElement declares them as GetLabel(), its
// one ColorParser (the colour attribute, with a default colour), and GetWidth(), its one double (parsed as a
// percentage, reset to -1 when the attribute resolves to null).
internal sealed partial class LabelledWidthElement
{
	public ColorParser GetColor() { return GetLabel(); }

	public double GetOpacity() { return GetWidth(); }
}
