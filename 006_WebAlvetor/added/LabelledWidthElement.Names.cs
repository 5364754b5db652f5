internal sealed partial class LabelledWidthElement
{
	public ColorParser GetColor() { return GetLabel(); }

	public double GetOpacity() { return GetWidth(); }
}
