using System;

// Restored for the build: PixMap's members under the names other generations of its callers use.
// ImageGlue9's Effects is ImageGlue8's (ImageGlue.Effects.cs) statement for statement: SetAlpha calls
// SetConstantAlpha(alpha) where ImageGlue8 calls SetResolution(d) with the same clamped 0..255 value;
// ReduceColors tests Bpc/calls SetBpc(8) where ImageGlue8 tests BitsPerComponent/calls SetRenderQuality(8),
// builds `new ColorImage(_this.Ctx, DeviceRGB)` and SetColorSpace(it) where ImageGlue8 builds
// `new ColorSpaceConverter(rd.ObjectSoup, DeviceRGB)` and calls Convert(it), and SetPalette(encoded palette,
// max size, dither) where ImageGlue8 calls DrawText(palette.Encode(), palette.MaxSize, dither).
// DocumentOptimizer reads a value as abqm(key) and writes it back with SetValue(key, ...): the reader
// beside SetValue is GetValue(key). ShapeRenderer sets an image's pixel data as SetContent(bytes, offset,
// length) / SetContent(native pointer, length): the stream's content set from an array is SetData (current
// contents cleared, then the bytes added, as StreamObject.SetData does), from a pointer the same with the
// pointer overload of AddData.
// Separate (ImageGlue9 Effects.SetAlpha, on the alpha image just added, before it becomes the soft mask) is the
// same statement as ImageGlue8's `mask.Normalize()`: Normalize.
internal sealed partial class PixMap
{
	public int Bpc { get { return BitsPerComponent; } }
	public void SetBpc(int value) { SetRenderQuality(value); }
	public void SetConstantAlpha(double value) { SetResolution(value); }
	public ObjectCollection Ctx { get { return ObjectSoup; } }
	public void SetColorSpace(ColorSpaceConverter colorSpace) { Convert(colorSpace); }
	public void SetPalette(string palette, int maxSize, bool dither) { DrawText(palette, maxSize, dither); }
	internal string abqm(string name) { return GetValue(name); }
	public void Separate() { Normalize(); }

	public void SetContent(byte[] data, int offset, int length)
	{
		SetData(data, offset, length);
	}

	public void SetContent(IntPtr data, int length)
	{
		Decode();
		AddData(data, length);
	}
}
