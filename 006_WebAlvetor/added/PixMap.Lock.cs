internal sealed partial class PixMap
{
	public int ampy { get { return Width; } }
	public int ampz { get { return Height; } }
}
