internal sealed partial class PixelBuffer
{
	public bool HasTransparency { get { return Packed; } }
}
