// The check every pixel lock makes before it reads the pixmap's raw data.
internal sealed partial class PixMap
{
	public bool CanLock() { return Decompress(); }
	public bool TryLoad() { return Decompress(); }
	public bool IsValid() { return Decompress(); }

	public int ampy { get { return Width; } }
	public int ampz { get { return Height; } }
}
