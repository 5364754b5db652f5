// Restored for the build: the inflated bytes, read as GetBytes() by ShapeRenderer (`bytes = element.Graphics.GetBytes();
// if (bytes == null) bytes = ExtractBytes(ref element.Graphics, size)`), the older copy's ZlibData.DecompressedData
// read the same way before DecompressAndDiscardCompressed (030 FlashEngine SwfPdfRenderer.GetImage / SwfRenderer).
// Judgement: the slot is presetData, the class's one byte[] besides the compressed data that Inflate reads (ZlibData's
// two fields are CompressedData and DecompressedData); ShapeRenderer.ExtractBytes stores the inflated bytes there and
// drops the compressed copy.
internal sealed partial class CompressedStreamReader
{
	public byte[]? GetBytes() {
		return GetPresetData();
	}
}
