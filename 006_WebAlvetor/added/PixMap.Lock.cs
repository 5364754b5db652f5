// Restored for the build: the check every pixel lock makes before it reads the pixmap's raw data. ImageGlue9 Bitmap
// (LockBits/UnlockBits: CanLock), ImageGlue8 Bitmap (the same statements: TryLoad) and LevelsSettings (IsValid) test it
// and throw the same message (-42228226) when it fails, then convert the pixels and read them raw (GetData / BitmapData
// over the pixmap's bytes). Judgement: StreamObject.Decompress(), because raw pixel access needs the stream
// decompressed, Decompress is the stream layer's one bool() that readies the data (bjd.LoadData has the same shape:
// `if (!Stream.Decompress()) throw …; Data = Stream.GetBytes();`), and the other bool() candidates of the stream
// (IsWellFormed/CanDecode/CanEncode/IsDecodable) are its compress members (added/StreamObject.Compression.cs), which
// would re-encode the pixels the lock then reads raw.
// ampy/ampz (ViewportBinding scales a placement's transform by (ampy, -ampz) of its PixMap: the image-space map of
// ISO 32000-1 8.9.4, width and flipped height in samples) = Width and Height, the pixmap's first two properties,
// declared in that order as the two adjacent obfuscated names.
internal sealed partial class PixMap
{
	public bool CanLock() { return Decompress(); }
	public bool TryLoad() { return Decompress(); }
	public bool IsValid() { return Decompress(); }

	public int ampy { get { return Width; } }
	public int ampz { get { return Height; } }
}
